/*
 * A computer record with unique name, name, domain, DNS name, OS and OU, plus counts of packages
 * and applications. All members are auto-properties, with strings null and counts 0 until set.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class MoeComputer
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

        public string DnsName {
            get;
            set;
        }

        public string Os {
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
