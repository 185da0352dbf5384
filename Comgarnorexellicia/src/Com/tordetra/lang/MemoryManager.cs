using System;
using System.Diagnostics;

namespace com.tordetra.lang {

    /// <summary>
    /// Memory figures of this process, one partition: the memory the runtime may use (the GC's
    /// total available memory, i.e. physical memory or the container limit) and what the process
    /// holds of it (its working set).
    /// </summary>
    public class MemoryManager {

        private const int NUM_PARTITIONS = 1;

        private static MemoryManager mMemoryManager = new MemoryManager();

        public static MemoryManager getMemoryManager() {
            return mMemoryManager;
        }

        public int getNumPartitions() {
            return NUM_PARTITIONS;
        }

        public long[] totalMemory() {
            return new long[] { GC.GetGCMemoryInfo().TotalAvailableMemoryBytes };
        }

        public long[] freeMemory() {
            long used;
            using (Process process = Process.GetCurrentProcess()) {
                used = process.WorkingSet64;
            }
            return new long[] { Math.Max(0L, GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - used) };
        }

        /// <summary>
        /// The heap grows into the free memory by new regions, so the largest block that can still
        /// be had is the free memory itself.
        /// </summary>
        public long[] maxContiguousMemory() {
            return freeMemory();
        }
    }
}

/* End of File */
