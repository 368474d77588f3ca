/*
 * A user record with unique name, name, domain and OU, plus package and application counts, all as
 * auto-properties.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class MoeUser
    {
        public string UniqueName {
            get;
            set;
        }

        public string Name {
            get;
            set;
        }

        public string Domain {
            get;
            set;
        }

        public string Ou {
            get;
            set;
        }

        public int Packages {
            get;
            set;
        }

        public int Applications {
            get;
            set;
        }
    }
}
