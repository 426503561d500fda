///
/// RingBuffer.cs - Ringbuffers are useful for collecting and extrapolating live-signals.
///
using System;

namespace CaldaNor {
    /// <summary>
    /// Ring buffer for storing signal data in a fixed size buffer
    /// </summary>
    public class RingBuffer<T> where T : struct {
        /// <summary>
        /// Event handler delegate raised by the class when new data is available
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void NewDataEventHandler(object sender, NewDataEventArgs e);

        /// <summary>
        /// Event Arguments with reference to the calling class
        /// </summary>
        public class NewDataEventArgs : EventArgs {
            /// <summary>
            /// Lets handlers read NewDataFrom and NewDataTo of the buffer that raised the event.
            /// </summary>
            RingBuffer<T> buffer;

            public NewDataEventArgs(RingBuffer<T> buffer) {
                this.buffer = buffer;
            }

            public RingBuffer<T> Buffer => buffer;
        }

        /// <summary>
        /// Event raised by the class when new data is available
        /// </summary>
        public event NewDataEventHandler EvtNewData;

        //data
        const long bufferTime = 5000000; // buffer span in µs
        /// <summary>
        /// Null until Tick is set to a positive value; Write or Read before then throws
        /// NullReferenceException.
        /// </summary>
        T[] buffer;
        int tick;
        int bufferSize;		// length of ring buffer in sample size
        int writeIndex;       // index into ring buffer for receiving new data
        int readFromIndex;		// index in ring buffer corresponding to first time stamp (corresponding to start of the card data)
        long readFrom;		// first time point in microseconds
        long readTo;			// last time point in Ringbuffer in microseconds

        long newDataFrom;     // time point occuring between outdated and new data
        long newDataTo;       // last time point of data pushed to Ringbuffer

        //internal markers
        bool firstPassFinished = false;   // true after first traverse through buffer
        bool firstSegment = true;     // write flag indicating first time this buffer is written to	

        /// <summary>
        /// Initialize instance of class
        /// </summary>
        public RingBuffer() { }

        /// <summary>
        /// Clears positions and time markers but keeps the samples, tick and buffer size.
        /// </summary>
        public void Reset() {
            writeIndex = 0;
            readFrom = 0;
            readTo = 0;
            firstPassFinished = false;
            firstSegment = true;
            readFromIndex = 0;
            newDataFrom = 0;
            newDataTo = 0;
        }

        /// <summary>
        /// Write data at given time
        /// </summary>
        /// <param name="timeStamp">time stamp in µs</param>
        /// <param name="data">samples to write</param>
        public void Write( long timeStamp, T[] data ) {
            // if we are beyond the buffer ready the read pointer to the old data
            if (firstPassFinished) {
                // Once the ring has wrapped, each write pushes the oldest retained time forward by
                // the span just added, e.g. 100 samples at a 1000 µs tick move readFrom by 100000
                // µs.
                readFrom += (data.Length * tick);
                if (readFromIndex + data.Length < bufferSize) {
                    readFromIndex += data.Length;
                } else {
                    // Wraps the read index around the end of the array; this assumes one write is
                    // shorter than the whole buffer.
                    readFromIndex += data.Length - bufferSize;
                }
            }

			// save new data
			for (int i = 0; i < data.Length; i++) {
                // The wrap check happens before storing, so writeIndex may equal bufferSize
                // between writes and is only reset on the next sample.
                if (writeIndex == bufferSize) {
                    writeIndex = 0;
                    if (!firstPassFinished) {
                        firstPassFinished = true;
                        // The rest of this write overwrites the oldest samples, so the span starts
                        // after them.
                        readFrom += (data.Length - i) * tick;
                        readFromIndex = (data.Length - i) % bufferSize;
                    }
                }

                // save sample
                buffer[writeIndex] = data[i];
                writeIndex++;
            }

			// mark new data for flotting window functions
			newDataFrom = readTo;
            // The first segment starts at time 0, so its last sample lies at (n - 1) * tick rather
            // than n * tick.
            if (firstSegment) {
                // special case for first occurence
                readTo = (data.Length - 1) * tick;
                firstSegment = false;
            } else {
                readTo += (data.Length * tick);
            }

            // With newDataFrom set above, this marks the time range added by this write for event
            // handlers. The timeStamp argument is not used; times are derived only from sample
            // counts and tick.
            newDataTo = readTo;

            // trigger data ready event
            EvtNewData?.Invoke( this, new NewDataEventArgs( this ) );
        }

        /// <summary>
        /// Read single sample at given time
        /// </summary>
        /// <param name="time">time in µs</param>
        /// <returns>sample value</returns>
        public T Read( long time ) {
            if (time < readFrom || time > readTo) {
                throw new Exception( "CardioTools exception: attempt to read from outside the ring buffer span" );
            }

            // calculate index
            int idx = readFromIndex + (int)(time - readFrom) / tick;
            // A single subtraction suffices because the offset from readFromIndex never exceeds
            // one buffer length.
            if (idx >= bufferSize) {
                idx -= bufferSize;
            }

            return buffer[idx];
        }

        /// <summary>
        /// Tick rate in µs
        /// </summary>
        public long Tick {
            get { return tick; }
            set {
                // The value is truncated to int; zero or negative values are stored but leave the
                // buffer unallocated.
                tick = (int)value;
                if (tick > 0) {
                    // The buffer covers a fixed 5 s span, e.g. a 1000 µs tick gives 5000 samples.
                    // Setting Tick reallocates and discards all stored data.
                    bufferSize = (int)(bufferTime / tick);
                    buffer = new T[bufferSize];
                    Reset();
                }
            }
        }

        /// <summary>
        /// Start time of data since last write occurrence
        /// </summary>
        public long NewDataFrom => newDataFrom;

        /// <summary>
        /// End time of data since last write occurrence
        /// </summary>
        public long NewDataTo => newDataTo;
    }
}
