namespace track.application.Helpers
{
    /// <summary>
    /// Counts the recalculations running on the server against a maximum. Thread-safe: a slot taken
    /// by TryEnter is given back by Exit.
    /// </summary>
    public sealed class RecalcConcurrencyGate
    {
        private readonly object _lock = new object();
        private int _active;

        public RecalcConcurrencyGate(int maxConcurrent)
        {
            MaxConcurrent = maxConcurrent;
        }

        public int MaxConcurrent { get; }

        public int Active
        {
            get { lock (_lock) return _active; }
        }

        /// <summary>Takes a slot; false when all MaxConcurrent slots are taken.</summary>
        public bool TryEnter()
        {
            lock (_lock)
            {
                if (_active >= MaxConcurrent) return false;
                _active++;
                return true;
            }
        }

        public void Exit()
        {
            lock (_lock)
            {
                if (_active > 0) _active--;
            }
        }
    }
}
