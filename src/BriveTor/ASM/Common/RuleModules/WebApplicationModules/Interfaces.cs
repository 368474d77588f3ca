using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules.spt;

namespace BriveTor.ASM.Common.RuleModules.WebApplicationModules {
    /// <summary>
    /// The interface for the Object which could retrieve TFile objects.
    /// </summary>
    /// <typeparam name="TFile">The type of the file to be retrieved.</typeparam>
    public interface IFileRetriever<TFile> where TFile : CaptureFile
    {
        /// <summary>
        /// Retrieve matching <typeparamref name="TFile" /> objects.
        /// </summary>
        /// <param name="tran">The transaction.</param>
        /// <param name="appids">The comma-seperated list of App IDs.</param>
        /// <param name="textFilter">The text filter.</param>
        /// <param name="sqlCondition">Show file with AND/OR SQL conditions.</param>
        /// <returns>a sequence of <typeparamref name="TFile"/> of matching files.</returns>
        // ** Note to implementers **: Instances implementing this interface can assume that each separate member of
        //  the <paramref name="textFilter" /> enumeration should be matched at least once to include a given record.
        IEnumerable<TFile> Retrieve(Transaction tran, string appids, IEnumerable<string> textFilter, SqlFilterCondition sqlCondition);

        /// <summary>
        /// Overload with no text filter or SQL condition, so the per-member text matching rule in
        /// the note above does not apply to it. The appids argument is the same comma-separated
        /// list of App IDs as in the filtered overload.
        /// </summary>
        IEnumerable<TFile> Retrieve(Transaction tran, string appids);
    }
}
