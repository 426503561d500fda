using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CaldaNor
{
    /// <summary>
    /// Represents an Ini file section.
    /// </summary>
    public class IniFileSection : IEnumerable<KeyValuePair<string, IniFileKeyValue>>
    {
        /// <summary>
        /// Name of this <see cref="IniFileSection"/>
        /// </summary>
        public string SectionName { get; private set; }

        /// <summary>
        /// Dictionary holding all the Keys and key value pairs belonging
        /// to this section. The Keys are case insensitive. 
        /// You can use CurtureInfo.CompareInfo.Compare Method  
        /// to see case insensitive comparision is not the same as case insesitive comparission using
        /// OrdinalIgnoreCase. A value of "ss" can be considered equal to "ß" using CurtureCompare but not OridinalIgnoreCase.
        /// </summary>
        private readonly Dictionary<string, IniFileKeyValue> data = new Dictionary<string, IniFileKeyValue>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// May be null; SetValueToString then skips moving the section into the handler's main
        /// list.
        /// </summary>
        private readonly IniFileHandler IniFileHandler;

        /// <summary>
        /// Initiate the Class Variables
        /// </summary>
        /// <param name="sectionName">Name of this <see cref="IniFileSection"/></param>
        /// <param name="iniFileHandler"><see cref="IniFileHandler"/> that owns this section.</param>
        public IniFileSection(string sectionName, IniFileHandler iniFileHandler)
        {
            SectionName = sectionName;
            this.IniFileHandler = iniFileHandler;
        }

        /// <summary>
        /// Returns an <see cref="IEnumerator"/> to iterate through the Key Value pairs
        /// </summary>
        /// <returns>The <see cref="IEnumerator"/></returns>
        public IEnumerator<KeyValuePair<string, IniFileKeyValue>> GetEnumerator()
        {
            // Enumeration order follows the dictionary, so it is not guaranteed to match the order
            // of keys in the file.
            return data.GetEnumerator();
        }

        /// <summary>
        /// Returns an <see cref="IEnumerator"/> to iterate through the Key Value pairs
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> to iterate through the Key Value pairs</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds a Key Value pair to this section
        /// </summary>
        public void Add(string key, IniFileKeyValue value)
        {
            // Throws if the key already exists under the case-insensitive comparer, so "Port" and
            // "PORT" cannot both be added.
            data.Add(key, value);
        }

        /// <summary>
        /// Removes the specified key and value pair
        /// </summary>
        public void Remove(string key)
        {
            // A missing key is ignored without error.
            data.Remove(key);
        }

        /// <summary>
        /// Checks whether the key exists in this section
        /// </summary>
        public bool HasKey(string key)
        {
            return data.ContainsKey(key);
        }

        /// <summary>
        /// Returns all the keys in this section as an Array
        /// </summary>
        public string[] AllKeys
        {
            // Returns a copy, so the caller may modify the section while iterating the array.
            get { return data.Keys.ToArray(); }
        }

        /// <summary>
        /// Return the value based on the key,null if key doesnt exist. 
        /// Uses case insensitive compare
        /// </summary>
        /// <param name="key">Key name for which value is to be returned</param>
        public string this[string key]
        {
            get
            {
                // A null key throws ArgumentNullException from the dictionary instead of returning
                // null.
                if (!data.TryGetValue(key, out var res))
                {
                    return null;
                }

                return res.Value;
            }
        }

        /// <summary>
        /// Gets the <see cref="IniFileKeyValue"/> for the specified key
        /// </summary>
        /// <param name="key">Key name for which value is to be returned</param>
        /// <returns></returns>
        public IniFileKeyValue GetKeyValue(string key)
        {
            // Returns null both for a missing key and for a key whose stored entry is null.
            return data.ContainsKey(key) ? data[key] : null;
        }

        /// <summary>
        /// Retries a failed double parse with the decimal separator swapped, e.g. "3.5" becomes
        /// "3,5" for a comma culture. A value holding both separators, such as "1,234.5", has every
        /// dot turned into a comma and usually fails, giving the default.
        /// </summary>
        private static object GetDoubleValueFromStringInCaseOfError(object defaultValue, TypeConverter conv, string v)
        {
            string sCopy;
            // A string with neither separator cannot be rescued this way, so the default is
            // returned without a second attempt.
            if (v.Contains("."))
                sCopy = v.Replace(".", ",");
            else if (v.Contains(","))
                sCopy = v.Replace(",", ".");
            else
                return defaultValue;

            try
            {
                return conv.ConvertFrom(sCopy);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Never throws for a present key with bad content: a missing key, an unconvertible type or
        /// a failed conversion all yield defaultValue, which is returned boxed as given.
        /// </summary>
        private object GetValue(string key, object defaultValue, Type t)
        {
            if (!data.TryGetValue(key, out var res))
            {
                return defaultValue;
            }

            // TypeDescriptor converters parse with the current culture, so the same file can read
            // differently on machines with different regional settings.
            var conv = TypeDescriptor.GetConverter(t);
            if (!conv.CanConvertFrom(typeof(string)))
            {
                return defaultValue;
            }

            try
            {
                // A converter may return null for some inputs, and casting null to a value type in
                // the typed getters then throws.
                return conv.ConvertFrom(res.Value);
            }
            catch (Exception)
            {
                // check special case: if value is double, try replacing . or , with ,.
                if (t == typeof(double))
                {
                    return GetDoubleValueFromStringInCaseOfError(defaultValue, conv, res.Value);
                }

                // check special case: if bool, then return true if value=1 and false if value=0
                if (t == typeof(bool) && (res.Value == "1" || res.Value == "0"))
                {
                    return res.Value == "1";
                }

                return defaultValue;
            }
        }

        /// <summary>
        /// Gets the value based on the key. The <see cref="TypeConverter"/> 
        /// class is used to convert the value according to <see cref="Type"/>
        /// </summary>
        /// <typeparam name="T">Type of the value to return</typeparam>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns value based on Type</returns>
        public T GetValue<T>(string key, T defaultValue)
        {
            // The cast assumes the converter returns exactly T; a boxed value of another type
            // would throw InvalidCastException.
            return (T)GetValue(key, defaultValue, typeof(T));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a string
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a string. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public string GetString(string key, string defaultValue)
        {
            return (string)GetValue(key, defaultValue, typeof(string));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a bool
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a bool. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public bool GetBool(string key, bool defaultValue)
        {
            return (bool)GetValue(key, defaultValue, typeof(bool));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a bool
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a bool. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public bool GetBoolean(string key, bool defaultValue)
        {
            return (bool)GetValue(key, defaultValue, typeof(bool));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a byte
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a byte. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public byte GetByte(string key, byte defaultValue)
        {
            return (byte)GetValue(key, defaultValue, typeof(byte));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as an sbyte
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a sbyte. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public sbyte GetSByte(string key, sbyte defaultValue)
        {
            return (sbyte)GetValue(key, defaultValue, typeof(sbyte));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a short type
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a short. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public short GetShort(string key, short defaultValue)
        {
            return (short)GetValue(key, defaultValue, typeof(short));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a ushort type
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a ushort. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public ushort GetUShort(string key, ushort defaultValue)
        {
            return (ushort)GetValue(key, defaultValue, typeof(ushort));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as an integer
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns an integer. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        /// 
        public int GetInt(string key, int defaultValue)
        {
            return (int)GetValue(key, defaultValue, typeof(int));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a unsigned integer
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a unsigned integer. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public uint GetUInt(string key, uint defaultValue)
        {
            return (uint)GetValue(key, defaultValue, typeof(uint));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a long type
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a long. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public long GetLong(string key, long defaultValue)
        {
            return (long)GetValue(key, defaultValue, typeof(long));
        }

        /// <summary>
        ///  Gets the Value based on the Key. The value is returned as a ulong type
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a ulong. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public ulong GetULong(string key, ulong defaultValue)
        {
            return (ulong)GetValue(key, defaultValue, typeof(ulong));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a double type
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a double. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public double GetDouble(string key, double defaultValue)
        {
            return (double)GetValue(key, defaultValue, typeof(double));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a decimal type.
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a decimal. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public decimal GetDecimal(string key, decimal defaultValue)
        {
            return (decimal)GetValue(key, defaultValue, typeof(decimal));
        }

        /// <summary>
        /// Gets the Value based on the Key. The value is returned as a DateTime type
        /// </summary>
        /// <param name="key">Key whose value is to be returned</param>
        /// <param name="defaultValue">Value to return on error</param>
        /// <returns>Returns a DateTime. The Hierarchy is not returned. 
        /// Use the KeyValue Property to access the Hierarchy</returns>
        public DateTime GetDateTime(string key, DateTime defaultValue)
        {
            return (DateTime)GetValue(key, defaultValue, typeof(DateTime));
        }

        private void SetValueToString(string key, object value)
        {
            // Removing first lets the set overwrite an existing key, where Add alone would throw
            // on a duplicate.
            if (data.ContainsKey(key))
            {
                data.Remove(key);
            }
            // Runs before the value is stored, so the handler sees the section before this key is
            // added.
            IniFileHandler?.MoveSectionFromTempToMainList(this);
            // Values are stored via ToString in the current culture, so a double written on a
            // comma culture reads back through the separator-swap fallback. A null value is stored
            // as an empty string.
            data.Add(key, new IniFileKeyValue(Convert.ToString(value), null));
        }

        /// <summary>
        /// Sets the string value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetString(string key, string value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the boolean value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetBool(string key, bool value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the byte value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetByte(string key, byte value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the sbyte value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetsByte(string key, sbyte value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the short value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetShort(string key, short value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the int value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetInt(string key, int value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the long value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetLong(string key, long value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the ushort value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetUShort(string key, ushort value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the uint value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetUInt(string key, uint value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the ulong value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetULong(string key, ulong value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the double value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetDouble(string key, double value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the decimal value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetDecimal(string key, decimal value)
        {
            SetValueToString(key, value);
        }

        /// <summary>
        /// Sets the DateTime value for the key. Use the CaldaNor.IniFileHandler.SaveSettings()
        /// method to apply the changes to the file on disk
        /// </summary>
        /// <param name="key">Key of the key value pair</param>
        /// <param name="value">Value to be set</param>
        public void SetDateTime(string key, DateTime value)
        {
            SetValueToString(key, value);
        }
    }
}
