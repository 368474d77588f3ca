using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules.Auxiliary;
using HtmlAgilityPack;

namespace BriveTor.ASM.Common.RuleModules.WebApplicationModules.Rules
{
	/// <summary>
	/// A rule which operates on all the HTML documents in the transaction.
	/// </summary>
	public class HtmlDocumentRule<TFile>: RulePropertiesImplementation
		where TFile : CaptureFile
	{
		// Reference to the file retriever which searches files to analyse in the user's transaction.
		protected IFileRetriever<TFile>	FileRetriever;
		                                            
		public HtmlDocumentRule(RuleGroup ruleGroup, IFileRetriever<TFile> fileRetriever)
			: base(ruleGroup)
		{
			FileRetriever = fileRetriever;
		}

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			Cell		currentCell	= null;
			// Int32.MaxValue means no application yet. The first matching file differs from it
			// unless its AppID is Int32.MaxValue, so SaveCell runs and creates the cell before any
			// write.
			Int32		lastAppID	= Int32.MaxValue;

			foreach (var file in FileRetriever.Retrieve(tran, caller.ApplicationIDs))
			{
				// Process only HTML files.
				if (file.FileType != FileType.Webpage)
				{
					continue;
				}

				// Find matches in the text.
				var matches = FindNodes(file);
				// Subclasses may remove nodes from the list in place. The count check below sees
				// only what remains.
				FilterMatches(matches, file.Text);

				// Check for any match found in the text.
				if (matches.Count > 0)
				{
					// Store the cell and start generating a new one.
					var appID = Int32.Parse(file.AppID);

					// Files are grouped by application. A new AppID hands the previous
					// application's cell to the caller before the cell is reused, so one
					// application's files should arrive together.
					if (lastAppID != appID)
					{
						SaveCell(tran, caller, lastAppID, ref currentCell);
						lastAppID = appID;
					}

					WriteDataToCells(currentCell, file, matches);
				}
			}

			// Propagate last cell.
			PropagateCell(tran, caller, currentCell, lastAppID);
		}

		protected virtual void FilterMatches(List<HtmlNode> matches, String text)
		{
		}
		
		protected virtual List<HtmlNode> FindNodes(ICaptureFile captureFile)
		{
			return FindNodes(captureFile.Text);
		}

		protected virtual List<HtmlNode> FindNodes(String text)
		{
			return new List<HtmlNode>();
		}
		
		/// <summary>
		/// Write the match information to the Cells.
		/// </summary>
		protected virtual void WriteDataToCells(Cell cell, CaptureFile file, List<HtmlNode> nodes)
		{
			var cellFields = new CellFields
			{
				"file_id",
				"Filename",
				"Path",
				"Matches",
				"matchesWithIndexes"
			};

			ProvideAdditionalCellFields(cellFields);

			var microcell			= new Microcell(cellFields);
            microcell["file_id"] 	= file.FileID;               
			microcell["Filename"]	= file.FileName;
			microcell["Path"]		= file.Path;
			// Lists opening tag names only, in FindNodes order, e.g. "<a,<img".
			microcell["Matches"] 	= String.Join(",", nodes.Select(n => "<" + n.Name).ToArray());
			microcell["matchesWithIndexes"]	= String.Join(",", nodes.Select(FormatForReport).ToArray());

			cell.Add(microcell);
		}

		private String FormatForReport(HtmlNode node)
		{
			// Doubled braces print literal braces. A "div" node at stream position 120 gives
			// "<div{{120-124}}", because the end adds the name length plus one for the '<'.
			return String.Format(@"{0}{{{{{1}-{2}}}}}", "<" + node.Name, node.StreamPosition, node.StreamPosition + node.Name.Length + 1);
		}

		protected virtual void ProvideAdditionalCellFields(CellFields cellFields)
		{
		}

		/// <summary>
		/// Save the results of the cell report generation.
		/// </summary>
		private void SaveCell(Transaction tran, IReportDataGenerator caller, Int32 lastAppID, ref Cell cell)
		{
			// On the first call there is no cell, so one is created. Later calls pass the filled
			// cell to the caller, then recycle that same object for the next application.
			if (cell != null)
			{
				PropagateCell(tran, caller, cell, lastAppID);
			}
			else
			{
				cell = new Cell();
			}

			cell.Recycle();
			cell.RAG = rag;
		}


		private void PropagateCell(Transaction tran, IReportDataGenerator caller, Cell cell, Int32 lastAppId)
		{
			caller.SetCell(tran, lastAppId, Parent.Identifier, Identifier, cell);
		}
	}
}
