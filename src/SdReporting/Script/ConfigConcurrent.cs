namespace Diag.Script
{
    public class ConfigConcurrent
    {
        public ConfigConcurrent()
        {
        }

        /// <summary>
        /// The parameter order differs from Set, which takes initial, max, min.
        /// </summary>
        public ConfigConcurrent(int min, int max, int initial)
        {
            Set(initial, max, min);
        }

        /// <summary>
        /// The min and initial is set to initial value.
        /// The max is set to max value.
        /// </summary>
        public void Set(int initial, int max)
        {
            Min = initial;
            Max = max;
            Initial = initial;
        }

        /// <summary>
        /// The initial is set to initial value. The max is set to max value. The min is set to min value.
        /// </summary>
        public void Set(int initial, int max, int min)
        {
            Min = min;
            Max = max;
            Initial = initial;
        }

        /// <summary>
        /// The min is the lowest number of concurrent threads.
        /// </summary>
        public int Min { get; private set; }

        /// <summary>
        /// The max is the max threads can be run.
        /// </summary>
        public int Max { get; private set; }

        /// <summary>
        /// The initial thread pool is how many threads to start with.
        /// </summary>
        public int Initial { get; private set; }
    }
}
