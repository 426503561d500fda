namespace CaldaNor
{
    /// <summary>
    /// Structure to hold the Key Value pair in a <see cref="IniFileSection"/>. This also holds the
    /// Hierarchy that indicates whether a value was derived from a user or machine Setting File.
    /// </summary>
    public class IniFileKeyValue
    {
        /// <summary>
        /// Initiate the class variables
        /// </summary>
        /// <param name="Value"> Value of the <see cref="IniFileKeyValue"/>  </param>
        /// <param name="Hierarchy"> Indicates whether a value was derived from a user or machine Setting File </param>
        public IniFileKeyValue(string Value, string Hierarchy)
        {
            // Hierarchy may be null, which SetValueToString in IniFileSection always passes for
            // values set in code rather than read from a file.
            this.Value = Value;
            this.Hierarchy = Hierarchy;
        }

        /// <summary>
        /// Gets the value
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Gets the Hierarchy
        /// </summary>
        public string Hierarchy { get; }

        /// <summary>
        /// Overridden to return the <see cref="Value"/> string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns only the value, so string formatting of a key value never shows the
            // hierarchy.
            return Value;
        }
    }
}
