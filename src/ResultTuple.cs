using System;
using System.Linq;

namespace CaldaNor
{
    /// <summary>
    /// Return type from methods that can have success or not. The item1 is success true or false
    /// and the item2 is the message. The classmethods works toghether like System.Tuple, giving
    /// a simple way to return a successs flag together with a result or error message.
    /// </summary>
    [Serializable]
    public class ResultTuple
    {
        /// <summary>
        /// Replaced as a whole in AddFailMessage rather than mutated, because Tuple items are
        /// read-only.
        /// </summary>
        private Tuple<bool, string> result;
        
        /// <summary>
        /// Message with explanation of result, both OK and failure.
        /// </summary>
        public string Message { get { return result.Item2;  } }
                
        /// <summary>
        /// Default constructor, needed for serialization.
        /// </summary>
        public ResultTuple() { result = Tuple.Create(false, "not initialized"); }

        /// <summary>
        /// Constructor to create a ResultTuple with the given state and message.
        /// </summary>
        public ResultTuple(bool isOk, string msg) { result = Tuple.Create(isOk, msg);  }

        /// <summary>
        /// Return a new ResultTuple with value isOk=true and an empty message.
        /// </summary>
        /// <returns></returns>
        public static ResultTuple CreateOkTuple()
        {
            return new ResultTuple(true, string.Empty);
        }

        /// <summary>
        /// Return a new ResultTuple with value isOk=false
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static ResultTuple CreateFailTuple(string msg)
        {
            return new ResultTuple(false, msg);
        }

        /// <summary>
        /// Return a new ResultTuple with the same values as the Tule, for serializatiion puproses.
        /// </summary>
        public static ResultTuple Create(Tuple<bool, string> tuple)
        {
            return new ResultTuple(tuple.Item1, tuple.Item2);
        }

        /// <summary>
        /// Return the State of result, i.e. Success=True or Failure=False
        /// </summary>
        /// <returns></returns>
        public bool IsOK()
        {
            return result.Item1;
        }

        /// <summary>
        /// Add a failure mesage while keeping isOk=false
        /// </summary>
        /// <param name="message"></param>
        public void AddFailMessage(string message)
        {
            // Each message is appended on a new line; the existing text is kept, so an OK tuple's
            // empty message yields a leading newline.
            string msg = result.Item2;
            msg += "\n";
            msg += message;
            // Calling this always turns the result into a failure, even if it was OK before.
            result = Tuple.Create(false, msg);
        }
    }
}
