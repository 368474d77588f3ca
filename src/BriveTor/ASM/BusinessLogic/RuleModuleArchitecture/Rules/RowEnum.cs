using System.Collections;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class RowEnum : IEnumerator
    {
        // items to enumerate over
        ArrayList _rows;

        // enumerator's position
        int position = -1;

        public RowEnum(ArrayList rows)
        {

            // set reference to items to enumerate over
            _rows = rows;
        }

        // declare the public methods required by IEnumerator:
        #region IEnumerator Members

        // advance enumerator to the next item in collection
        public bool MoveNext()
        {
            // Position starts at -1, so the first call moves to row 0. Past the end it keeps
            // returning false.
            position++;
            return position < _rows.Count;
        }

        // reset the enumerator to its initial position
        public void Reset()
        {
            // Back to before the first row, so the next MoveNext yields row 0 again.
            position = -1;
        }

        // return the current item
        public object Current
        {
            get
            {
                try
                {
                    return _rows[position];
                }
                catch (System.IndexOutOfRangeException)
                {
                    throw new System.InvalidOperationException();
                }
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {}
        #endregion
    }
}
