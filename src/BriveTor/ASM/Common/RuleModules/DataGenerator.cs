using RuleModuleArchitecture.utils;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Runtime.CompilerServices;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Common.RuleModules
{
    /// <summary>
    /// DataGenerator is tasked with creating data needed by report rules 
    /// </summary>
    public interface IDataGenerator<out T>
    {
        /// <summary>
        /// Creates data of type T. 
        /// </summary>
        T Generate(Transaction transaction, IReportDataGenerator caller);
    }

}
