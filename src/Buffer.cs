/*
 * Holds integer samples per channel for a time window from From to To, one slot per tick, so slot
 * i stands for time From + i × tick. A caller adds channels, sets Tick and calls ResizeBuffer. A
 * window that lies inside the current one is cut out of the samples already held. Any other window
 * reallocates every channel and raises EvtNeedUpdate, so a listener can feed samples back through
 * AddData. AddData and resizing keep a running minimum and maximum per channel and raise
 * EvtChUpdateFinished and EvtUpdateFinished as channels fill, and most members lock on the buffer
 * dictionary to guard all four per-channel dictionaries.
 */
using System;
using System.Collections.Generic;

namespace CaldaNor {
  public class Buffer {

    /// <summary>
    /// Maps channel ID to samples. bufferUpdated, min and max use the same keys and are added and
    /// removed together with it. min and max start at int.MaxValue and int.MinValue, so the first
    /// sample replaces both.
    /// </summary>
    Dictionary<int, int[]> buffer = new Dictionary<int, int[]>();
    Dictionary<int, bool> bufferUpdated = new Dictionary<int, bool>();
    Dictionary<int, int> min = new Dictionary<int, int>();
    Dictionary<int, int> max = new Dictionary<int, int>();
    /// <summary>
    /// Slot width, in the same units as From, To and the time stamps.
    /// </summary>
    private long tick;

    public event NeedUpdateEventHandler EvtNeedUpdate;
    public delegate void NeedUpdateEventHandler(object sender, NeedUpdateEventArgs e);
    public class NeedUpdateEventArgs : EventArgs {
      public NeedUpdateEventArgs(long from, long to) {
        this.From = from;
        this.To = to;
      }

      public long From { get; private set; }
      public long To { get; private set; }
    }

    public event UpdateFinishedEventHandler EvtUpdateFinished;
    public delegate void UpdateFinishedEventHandler(object sender, UpdateFinishedEventArgs e);
    public class UpdateFinishedEventArgs : EventArgs {
      public UpdateFinishedEventArgs(Buffer buffer) {
        this.Buffer = buffer;
      }

      public Buffer Buffer { get; private set; }
    }

    public event ChUpdateFinishedEventHandler EvtChUpdateFinished;
    public delegate void ChUpdateFinishedEventHandler(object sender, ChUpdateFinishedEventArgs e);
    public class ChUpdateFinishedEventArgs : EventArgs {
      public ChUpdateFinishedEventArgs(int[] chBuffer) {
        this.ChBuffer = chBuffer;
      }

      public int[] ChBuffer { get; private set; }
    }

    #region Properties
    public long From { get; private set; }
    public long To { get; private set; }

    public long Tick {
      get { return tick; }
      // A new tick reallocates every channel for the unchanged window and asks for it again;
      // while From and To are both still 0, only the field changes.
      set {
        lock(buffer) {
          if (tick != value) {
            tick = value;
            if (From != 0 || To != 0) {
              ResizeBuffer(From, To, true);
            }
          }
        }
      }
    }

    public int Size {
      get {
        // A zero tick yields size 0 instead of dividing by zero. Example: From 1000, To 2000 and
        // tick 10 give 100 slots; with tick 30, integer division gives 33 and the remainder is
        // dropped.
        if (tick == 0)
          return 0;

        return (int)((To - From) / tick);
      }
    }

    public int[] ChIDs {
      get {
        // Returned as a copy, so callers cannot change the set of channels through it.
        int[] result = new int[buffer.Count];
        buffer.Keys.CopyTo(result, 0);
        return result;
      }
    }
    #endregion
    #region Exist
    public bool Exist(int chID) {
      return buffer.ContainsKey(chID);
    }
    #endregion

    #region Update
    public void ResizeBuffer(long newFrom, long newTo, bool forceUpdate) {
      lock (buffer) {
        // Every channel gets a new zeroed array of the new Size, with its completion flag and
        // extremes reset. EvtNeedUpdate then asks for the whole new window to be refilled.
        if (forceUpdate) {
          From = newFrom;
          To = newTo;

          // The keys are copied first because assigning buffer[chID] while enumerating buffer.Keys
          // would make the enumerator throw.
          int[] channelIDs = new int[buffer.Count];
          buffer.Keys.CopyTo(channelIDs, 0);
          foreach (int chID in channelIDs) {
            buffer[chID] = new int[this.Size];

            bufferUpdated[chID] = false;
            min[chID] = int.MaxValue;
            max[chID] = int.MinValue;
          }

          if (EvtNeedUpdate != null)
            EvtNeedUpdate(this, new NeedUpdateEventArgs(newFrom, newTo));
        }
        else
          ResizeBuffer(newFrom, newTo);
      }
    }

    public void ResizeBuffer(long newFrom, long newTo) {
      lock (buffer) {
        // A window inside the current one keeps its samples. Example: From 0, To 1000, tick 10 and
        // a new window of 200 to 500 give start 20, size 30 and end 49. Old slots 20 to 49 become
        // new slots 0 to 29, and min and max are recomputed from those alone.
        if(newFrom >= From && newTo <= To) {
          int start = (int)((newFrom - From) / tick);
          int newBufferSize = (int)((newTo - newFrom) / tick);
          int end = start + newBufferSize - 1;

          int[] channelIDs = new int[buffer.Count];
          buffer.Keys.CopyTo(channelIDs, 0);
          foreach (int chID in channelIDs) {
            min[chID] = int.MaxValue;
            max[chID] = int.MinValue;

            int[] newBuffer = new int[newBufferSize];

            int j = 0;
            for (int i = start; i <= end; i++) {
              newBuffer[j] = buffer[chID][i];

              if (max[chID] < newBuffer[j])
                max[chID] = newBuffer[j];
              if (min[chID] > newBuffer[j])
                min[chID] = newBuffer[j];

              j++;
            }

            buffer[chID] = newBuffer;

            if (EvtChUpdateFinished != null)
              EvtChUpdateFinished(this, new ChUpdateFinishedEventArgs(buffer[chID]));
          }

          // From and To change only after every channel is cut, so EvtChUpdateFinished handlers
          // still see the old window while EvtUpdateFinished handlers see the new one.
          From = newFrom;
          To = newTo;

          if (EvtUpdateFinished != null)
            EvtUpdateFinished(this, new UpdateFinishedEventArgs(this));
        }
        else
          ResizeBuffer(newFrom, newTo, true);
      }
    }

    /// <summary>
    /// Writes a block of samples starting at the slot for timeStamp and clips it at the end of the
    /// channel's array. Unknown channels and time stamps before From or from To on are ignored.
    /// Example: with From 0, tick 10, 100 slots, timeStamp 950 and 10 samples, start is 95 and end
    /// is clipped to 99, so only data[0] to data[4] are stored.
    /// </summary>
    public void AddData(int chID, long timeStamp, int[] data) {
      int end = -1;

      lock (buffer) {
        if (!buffer.ContainsKey(chID)) {
          return;
        }

        if (timeStamp < From || timeStamp >= To)
          return;

        int start = (int)((timeStamp - From) / tick);

        end = start + data.Length - 1;
        if (end >= buffer[chID].Length)
          end = buffer[chID].Length - 1;

        int currentIndex = 0;
        for (int i = start; i <= end; i++) {
          buffer[chID][i] = data[currentIndex];

          if (buffer[chID][i] > max[chID])
            max[chID] = buffer[chID][i];
          if (buffer[chID][i] < min[chID])
            min[chID] = buffer[chID][i];

          currentIndex++;
        }

        // A channel counts as complete only when a write reaches its last slot; gaps earlier in the
        // array are not checked.
        if (end == buffer[chID].Length - 1) {
          bufferUpdated[chID] = true;

          if (EvtChUpdateFinished != null)
            EvtChUpdateFinished(this, new ChUpdateFinishedEventArgs(buffer[chID]));
        }

        // The flags stay set until a Clear or a reallocation, so once all channels are complete,
        // every further AddData raises EvtUpdateFinished again.
        bool updateFinished = true;
        foreach (KeyValuePair<int, bool> kvp in bufferUpdated)
          updateFinished = kvp.Value & updateFinished;

        if (updateFinished && EvtUpdateFinished != null)
          EvtUpdateFinished(this, new UpdateFinishedEventArgs(this));
      }
    }
    #endregion

    #region Add
    public void AddChannel(int chID) {
      lock(buffer) {
        if(buffer.ContainsKey(chID)) {
          return;
        }

        // The array is sized from the current Size, which is 0 until a tick and a window are set;
        // an ID that already exists is left as it is.
        buffer.Add(chID, new int[this.Size]);
        bufferUpdated.Add(chID, false);
        min.Add(chID, int.MaxValue);
        max.Add(chID, int.MinValue);
      }
    }
    #endregion

    #region Remove
    /// <summary>
    /// Drops every channel but keeps From, To and Tick.
    /// </summary>
    public void Remove() {
      lock (buffer) {
        buffer.Clear();
        bufferUpdated.Clear();
        min.Clear();
        max.Clear();
      }
    }

    public void Remove(int chID) {
      lock (buffer) {
        if (!buffer.ContainsKey(chID)) {
          return;
        }

        buffer.Remove(chID);
        bufferUpdated.Remove(chID);
        min.Remove(chID);
        max.Remove(chID);
      }
    }
    #endregion
    #region Clear
    public void Clear() {
      lock(buffer) {
        // Samples are zeroed in place, so array lengths and any references callers hold stay the
        // same.
        foreach(int chID in buffer.Keys) {
          for (int i = 0; i < buffer[chID].Length; i++)
            buffer[chID][i] = 0;

          bufferUpdated[chID] = false;
          min[chID] = int.MaxValue;
          max[chID] = int.MinValue;
        }
      }
    }

    public void Clear(int chID) {
      lock (buffer) {
        if (!buffer.ContainsKey(chID)) {
          return;
        }

        for (int i = 0; i < buffer[chID].Length; i++)
          buffer[chID][i] = 0;

        bufferUpdated[chID] = false;
        min[chID] = int.MaxValue;
        max[chID] = int.MinValue;
      }
    }
    #endregion

    #region Get
    /// <summary>
    /// Returns the live array, not a copy: later AddData writes show through it, while a resize
    /// replaces it with a new array. An unknown channel gives null.
    /// </summary>
    public int[] Get(int chID) {
      lock (buffer) {
        if (!buffer.ContainsKey(chID)) {
          return null;
        }

        return buffer[chID];
      }
    }

    public int Get(int chID, long timeStamp) {
      lock (buffer) {
        if (!buffer.ContainsKey(chID)) {
          return 0;
        }

        // The window is half-open here, so To itself lies past the last slot. A returned 0 cannot
        // be told apart from a stored zero sample.
        if (timeStamp < From || timeStamp >= To)
          return 0;

        int index = (int)((timeStamp - From) / tick);

        return buffer[chID][index];
      }
    }

    public Dictionary<int, int> Get(long timeStamp) {
      lock (buffer) {
        Dictionary<int, int> result = new Dictionary<int, int>();

        // Outside the window, or with a zero tick, the result is an empty dictionary.
        if (timeStamp < From || timeStamp >= To)
          return result;

        if (tick == 0)
          return result;

        int index = (int)((timeStamp - From) / tick);

        foreach(int chID in buffer.Keys) {
          result.Add(chID, buffer[chID][index]);
        }

        return result;
      }
    }

    public Dictionary<int, int> Get(List<int> chIDs, long timeStamp) {
      lock (buffer) {
        Dictionary<int, int> result = new Dictionary<int, int>();

        if (timeStamp < From || timeStamp >= To)
          return result;

        if (tick == 0)
          return result;

        int index = (int)((timeStamp - From) / tick);

        // IDs in chIDs that have no channel are simply absent from the result.
        foreach (int chID in buffer.Keys) {
          if(chIDs.Contains(chID))
            result.Add(chID, buffer[chID][index]);
        }

        return result;
      }
    }
    #endregion

    #region Min
    /// <summary>
    /// Takes the smallest running minimum across channels, which stays int.MaxValue when there are
    /// no channels or none holds samples yet. Min(int) reads without the lock and throws
    /// KeyNotFoundException for an unknown channel.
    /// </summary>
    public int Min() {
      lock (buffer) {
        int result = Int32.MaxValue;

        foreach (int chID in buffer.Keys) {
          if (result > min[chID])
            result = min[chID];
        }

        return result;
      }
    }

    public int Min(int chID) {
      return min[chID];
    }

    public int Min(int chID, long from, long to) {
      lock (buffer) {
        if (!buffer.ContainsKey(chID)) {
          return 0;
        }

        if (from < From || to > To)
          return 0;

        // Both ends count: with From 0 and tick 10, from 100 to 200 gives start 10 and end 20,
        // which is eleven slots; an end past the last slot is clipped to it. The samples are
        // rescanned and the running min is not used; an unknown channel or a range outside the
        // window returns 0.
        int start = (int)((from - From) / tick);
        int end = start + (int)((to - from) / tick);
        if (end >= buffer[chID].Length)
          end = buffer[chID].Length - 1;

        int min = Int32.MaxValue;
        for (int i = start; i <= end; i++) {
          if (min > buffer[chID][i])
            min = buffer[chID][i];
        }

        return min;
      }
    }

    public int Min(long from, long to) {
      lock (buffer) {
        int start = (int)((from - From) / tick);
        long length = (to - from) / tick;

        int result = int.MaxValue;
        foreach (int chID in buffer.Keys) {
          // The per-channel calls run under the same lock, so the channels are read as one
          // snapshot.
          int min = Min(chID, from, to);

          if (result > min)
            result = min;
        }

        return result;
      }
    }
    #endregion

    #region Max
    /// <summary>
    /// Mirrors Min: takes the largest running maximum, which is int.MinValue when nothing has been
    /// stored.
    /// </summary>
    public int Max() {
      lock (buffer) {
        int result = Int32.MinValue;

        foreach (int chID in buffer.Keys) {
          if (result < max[chID])
            result = max[chID];
        }

        return result;
      }
    }

    public int Max(int chID) {
      return max[chID];
    }

    public int Max(int chID, long from, long to) {
      lock (buffer) {
        if (!buffer.ContainsKey(chID)) {
          return 0;
        }

        if (from < From || to > To)
          return 0;

        // Scans slots start to end inclusive, as Min over a range does, and returns 0 for an
        // unknown channel or a range outside the window.
        int start = (int)((from - From) / tick);
        int end = start + (int)((to - from) / tick);
        if (end >= buffer[chID].Length)
          end = buffer[chID].Length - 1;

        int max = Int32.MinValue;
        for (int i = start; i <= end; i++) {
          if (max < buffer[chID][i])
            max = buffer[chID][i];
        }

        return max;
      }
    }

    public int Max(long from, long to) {
      lock (buffer) {
        int start = (int)((from - From) / tick);
        long length = (to - from) / tick;

        int result = int.MinValue;
        foreach (int chID in buffer.Keys) {
          // Combines the per-channel range maxima, all read under the same lock.
          int max = Max(chID, from, to);

          if (result < max)
            result = max;
        }

        return result;
      }
    }
    #endregion
  }
}
