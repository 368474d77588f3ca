/*
 * A one-way cancel flag: once Cancel is called, IsCancelling stays true, and nothing here resets
 * it.
 */
namespace ZenraDex.DataClasses
{
    class CancelInfo
    {
        private bool _isCancelling;

        public bool IsCancelling
        {
            get
            {
                return _isCancelling;
            }
        }

        public void Cancel()
        {
            _isCancelling = true;
        }
    }
}
