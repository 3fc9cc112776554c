//*************************************
// BaseRandomer.cs
// 
//*************************************


using UnityEngine;

namespace Base {
    /// <summary>
    /// Hands out indices from 0 to divs - 1 in three ways: random without repeats per cycle,
    /// sequential with wrapping, or no-repeat random that also avoids the last pick across cycles.
    /// </summary>
    public class BaseRandomer {
        //*************************************
        //--Members--
        protected bool[] used;
        protected int currentCount;
        protected int divs = 4;
        protected int lastRobin = -1;

        //*************************************
        //--Constructor--
        public BaseRandomer(int divisions) {
            divs = divisions;
            used = new bool[divs];
            Reset();
        }

        //*************************************
        //--Methods--
        public virtual void Reset() {
            // The sequential cursor gets a random start, and since the random methods call Reset
            // when a cycle ends, they also move that cursor.
            currentCount = Random.Range(0, divs);
            lastRobin = -1;
            for (int i = 0; i < divs; i++)
                used[i] = false;
        }

        public virtual int GetRandomDivision() {
            if (AllUsed())
                Reset();

            // Retries until an unused index comes up, so later picks in a cycle take more tries;
            // GetRoundRobin shares the same used array.
            while (true) {
                int item = Random.Range(0, divs);
                if (!used[item]) {
                    used[item] = true;
                    return item;
                }
            }
        }

        public virtual int GetOrderedDivision() {
            // Advances before returning, so with divs 4 and a start of 2 the calls give 3, 0, 1,
            // 2.
            currentCount++;

            if (currentCount == divs)
                currentCount = 0;

            return currentCount;
        }

        public virtual int GetRoundRobin() {
            if (AllUsed()) {
                // A new cycle still avoids the last pick, unless there is only one division.
                int last = lastRobin;
                Reset();
                // Example with divs 3: a cycle ending on 1 makes 1 unavailable for the first pick
                // of the next cycle.
                lastRobin = (divs > 1) ? last : -1;
            }

            while (true) {
                int item = Random.Range(0, divs);
                if (!used[item] && item != lastRobin) {
                    used[item] = true;
                    lastRobin = item;
                    return item;
                }
            }
        }

        //*************************************
        //--Private Methods--

        private bool AllUsed() {
            for (int i = 0; i < divs; i++) {
                if (!used[i])
                    return false;
            }

            return true;
        }
    }
}
