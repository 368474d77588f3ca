/*
 * Three thin read-only observable collections, one per grouping kind. Their internal constructors
 * let only this assembly create them, and each reflects later changes to the list it was built
 * over.
 */
using System.Collections.ObjectModel;

namespace Obrotro.SDK.BriveTor
{
    public class ApplicationGroupCollection : ReadOnlyObservableCollection<ApplicationGroup>
    {
        internal ApplicationGroupCollection(ObservableCollection<ApplicationGroup> list)
            : base(list)
        {
        }
    }

    public class ApplicationFamilyCollection : ReadOnlyObservableCollection<ApplicationFamily>
    {
        internal ApplicationFamilyCollection(ObservableCollection<ApplicationFamily> list)
            : base(list)
        {
        }

    }

    public class ApplicationSuiteCollection : ReadOnlyObservableCollection<ApplicationSuite>
    {
        internal ApplicationSuiteCollection(ObservableCollection<ApplicationSuite> list)
            : base(list)
        {
        }
    }
}
