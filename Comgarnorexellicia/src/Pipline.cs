/*
 * Holds an ordered list of jobs and runs them each frame in the order they were added.
 */
using System;
using com.garnorex.ellicia.framework.job;
using com.garnorex.ellicia.ui;

namespace com.garnorex.ellicia
{
    public class Pipline
    {
        private static int DEFAULT_CAPACITY = 60;

        private static int DEFAULT_UP = 15;

        private Job[] jobs;

        private int capacity;

        private int count;

        public Pipline()
        {
            this.capacity = DEFAULT_CAPACITY;
            this.jobs = new Job[this.capacity];
            this.count = 0;
        }

        /// <summary>
        /// Runs jobs up to the first empty slot, stopping early when a job returns false. ErrorCode
        /// is set to the job's position plus one while it runs and to 255 afterwards. An exception
        /// in one job is recorded with its errorName, and the next job still runs.
        /// </summary>
        public void onExecute(GameThread gt)
        {
            for (int i = 0; this.jobs[i] != null; i++)
            {
                ErrorCode.setCode(i + 1);
                ErrorCode.setErrorPoint(-1);
                try
                {
                    if (!this.jobs[i].onExecute(gt)) break;
                }
                catch (Exception e)
                {
                    ErrorCode.setErrorName(this.jobs[i].errorName());
                    ErrorCode.memoryError(e);
                }
            }
            ErrorCode.setCode(255);
        }

        public void add(Job job)
        {
            // Grows by DEFAULT_UP once count reaches capacity - 1, so a null slot always follows
            // the last job and ends the loops in onExecute() and dispose(). Example: the 60th add
            // grows the capacity from 60 to 75.
            if (this.count >= this.capacity - 1)
            {
                int cap = this.capacity + DEFAULT_UP;
                Job[] tmp = new Job[cap];
                for (int i = 0; i < this.capacity; i++)
                {
                    tmp[i] = this.jobs[i];
                }
                this.jobs = tmp;
                this.capacity = cap;
            }
            this.jobs[this.count] = job;
            this.count += 1;
        }

        public void dispose()
        {
            for (int i = 0; this.jobs[i] != null; i++)
            {
                this.jobs[i] = null;
            }
            this.jobs = null;
        }
    }
}
