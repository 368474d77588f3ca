/*
 * Lists interoperability rule identifiers as string constants equal to their names. Nine CC_ codes
 * each appear bare and with an _NSNP suffix, while CC_051 appears bare and with fifteen two-part
 * suffixes. Because the values are const, callers see a change only after they are recompiled.
 */
namespace BriveTor.ASM.Common.RMA.ASM_InteroperabilityModule
{
    public class RuleNames
   {
       /// <summary>
       /// Codes are not sorted numerically. Each pair lists the bare code first, then its _NSNP
       /// form.
       /// </summary>
       public const string CC_077 = "CC_077";
       public const string CC_077_NSNP = "CC_077_NSNP";

       public const string CC_054 = "CC_054";
       public const string CC_054_NSNP = "CC_054_NSNP";

       public const string CC_068 = "CC_068";
       public const string CC_068_NSNP = "CC_068_NSNP";

       /// <summary>
       /// Each CC_051 suffix joins two of the tokens NSNP, NSP, SNP and SP; for example,
       /// CC_051_SPNSP is SP followed by NSP. The entries are grouped by first token in that order.
       /// </summary>
       public const string CC_051 = "CC_051";
       public const string CC_051_NSNPNSP = "CC_051_NSNPNSP";
       public const string CC_051_NSNPSNP = "CC_051_NSNPSNP";
       public const string CC_051_NSNPSP = "CC_051_NSNPSP";
       public const string CC_051_NSPNSNP = "CC_051_NSPNSNP";
       public const string CC_051_NSPNSP = "CC_051_NSPNSP";
       public const string CC_051_NSPSNP = "CC_051_NSPSNP";
       public const string CC_051_NSPSP = "CC_051_NSPSP";
       public const string CC_051_SNPNSNP = "CC_051_SNPNSNP";
       public const string CC_051_SNPNSP = "CC_051_SNPNSP";
       public const string CC_051_SNPSNP = "CC_051_SNPSNP";
       public const string CC_051_SNPSP = "CC_051_SNPSP";
       public const string CC_051_SPNSNP = "CC_051_SPNSNP";
       public const string CC_051_SPNSP = "CC_051_SPNSP";
       public const string CC_051_SPSNP = "CC_051_SPSNP";
       public const string CC_051_SPSP = "CC_051_SPSP";

       public const string CC_091 = "CC_091";
       public const string CC_091_NSNP = "CC_091_NSNP";

       public const string CC_099 = "CC_099";
       public const string CC_099_NSNP = "CC_099_NSNP";

       public const string CC_103 = "CC_103";
       public const string CC_103_NSNP = "CC_103_NSNP";

       public const string CC_060 = "CC_060";
       public const string CC_060_NSNP = "CC_060_NSNP";

       public const string CC_064 = "CC_064";
       public const string CC_064_NSNP = "CC_064_NSNP";

       public const string CC_073 = "CC_073";
       public const string CC_073_NSNP = "CC_073_NSNP";
   }
}
