/*
 * Writes photometry data as Eulumdat text rows in a fixed order: header fields, dimensions,
 * ratios, one group per equipment, direct ratios, C and G angles, then intensities. Numbers are
 * formatted with the invariant culture, with no or two decimals. G angles that the light
 * distribution added for the lower hemisphere are left out of the G count, the G angle list and
 * every C plane's intensities. GetCPlaneValuesToWrite picks, by symmetry, which C planes'
 * intensities are written.
 */
using System;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Export.Base;
using Dial.PhotometrySuite.Export.Public;
using System.Globalization;

namespace Dial.PhotometrySuite.Export.Eulumdat
{
	internal class LdtExport : Base.Export, ILdtExport
	{
		private readonly CultureInfo _culture = CultureInfo.InvariantCulture;

		private const string _noDigit = "{0:F0}";
		private const string _twoDigit = "{0:F2}";

		protected override void WriteData()
		{
			var ldt = Data;
			ldt.ReadModel.Leos[0].DetermineShape();

			// Starts from RowCounter (0), so WriteRow reports the first row as 1.
			var lineNumber = RowCounter;

			int addedGAngles = 0;

			// Only distributions implementing this interface report added angles; otherwise none
			// are skipped.
			if (Data.ReadModel.Leos[0].Photometry.LightDistribution is ILightDistributionImportExport importExport)
			{
				addedGAngles = importExport.AddedGAnglesForLowerHemisphere;
			}
			
			WriteRow(ref lineNumber, ldt.Manufacturer);
			WriteRow(ref lineNumber, $"{(int)ldt.Geometry}");
			WriteRow(ref lineNumber, $"{(int)ldt.Symmetry}");

			// Isotropic rotation always writes a C count of 1 and a C increment of 0.00, whatever
			// the data holds.
			if (ldt.Symmetry == LdtSymmetry.IsotropicRotation)
			{
				WriteRow(ref lineNumber, string.Format(_culture, _noDigit, 1));
			}
			else
			{
				WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.CCount));
			}
			if (ldt.Symmetry == LdtSymmetry.IsotropicRotation)
			{
				WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, 0));
			}
			else
			{
				WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, ldt.CIncrement));
			}

			// For example, GCount 37 with 18 added angles writes 19.
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, (ldt.GCount - addedGAngles)));

			WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, ldt.GIncrement));						
			WriteRow(ref lineNumber, ldt.ReportNumber);
			WriteRow(ref lineNumber, ldt.ArticleDescription);
			WriteRow(ref lineNumber, ldt.ArticleNumber);
			WriteRow(ref lineNumber, ldt.Filename);
			WriteRow(ref lineNumber, ldt.Operator);
			
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.LuminaireLength));			
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.LuminaireWidth));
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.LuminaireHeight));
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.LeoLength));
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.LeoWidth));
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.LeoHeightC0));
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.LeoHeightC90));
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.LeoHeightC180));
			WriteRow(ref lineNumber, string.Format(_culture, _noDigit, ldt.LeoHeightC270));

			// Multiplied by 100, so 0.85 is written as 85.00.
			WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, ldt.DownwardFluxFraction * 100));
			WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, ldt.LightOutputRatio * 100));

			WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, ldt.ConversionFactor));
			WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, ldt.TiltDuringMeasurement));

			// The count comes first, then six rows per equipment.
			WriteRow(ref lineNumber, $"{ldt.Equipments.Count}");

			foreach (var equipment in ldt.Equipments)
			{
				WriteRow(ref lineNumber, $"{equipment.Count}");
				WriteRow(ref lineNumber, equipment.LampName);
				WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, equipment.LuminousFlux));
				WriteRow(ref lineNumber, equipment.CCT);
				WriteRow(ref lineNumber, $"{equipment.CRI}");
				WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, equipment.ConnectedLoad));
			}

			foreach (var ratio in ldt.DirectRatios)
			{
				WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, ratio));
			}

			GetCPlaneValuesToWrite(ldt.Symmetry, out int cPlaneStartIdx, out int cPlaneTargetIdx);

			// Isotropic rotation writes a single 0.00 angle; otherwise every C angle is written,
			// not only the symmetric subset.
			if (ldt.Symmetry == LdtSymmetry.IsotropicRotation)
			{
				WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, 0));
			}
			else
			{
				foreach (var cAngle in ldt.CAngles)
				{
					WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, cAngle));
				}
			}

			// Starting at addedGAngles skips the leading added angles, which the intensity loop
			// below also skips.
			for (int i = addedGAngles; i < ldt.GCount; i++)
			{
				WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, ldt.GAngles[i]));
			}
			
			// Intensities hold GCount values per C plane back to back, so plane indices become
			// flat indices: with GCount 19, plane 2 starts at 38.
			cPlaneStartIdx *= Data.GCount;
			cPlaneTargetIdx *= Data.GCount;
			var valuesPerCPlane = ldt.CAngles.Length * Data.GCount;

			// With GCount 5 and 2 added angles over planes 0 to 2, i writes 2 to 4, jumps from 5
			// to 7 and writes 7 to 9, then 12 to 14. The modulo by valuesPerCPlane wraps indices
			// past the last plane back to plane 0.
			for (int i = cPlaneStartIdx + addedGAngles; i < cPlaneTargetIdx; i++)
			{
				if (i % Data.GCount == 0)
				{
					i += addedGAngles;
				}

				WriteRow(ref lineNumber, string.Format(_culture, _twoDigit, ldt.Intensities[i % valuesPerCPlane]));
			}			
		}

		/// <summary>
		/// Get the values that should be written depending on the symmetry type
		/// </summary>
		/// <param name="symmetry">The symmetry type</param>
		/// <param name="startIdx">Start index</param>
		/// <param name="targetIdx">Target index</param>
		private void GetCPlaneValuesToWrite(LdtSymmetry symmetry, out int startIdx, out int targetIdx)
		{
			// Start with Symmetry == None
			var cEnd = Data.CCount / 4;
			// Default turning points assume evenly spaced planes: with CCount 24 they are 6, 12
			// and 18, for 90, 180 and 270 degrees.
			var cMiddle = Data.CCount / 2;
			var cStart = 3 * Data.CCount / 4;
			
			// Check if rounding produces much more accurate turning point
			var idx = Array.FindIndex(Data.CAngles, a =>  { return Math.Abs(a - Std.C90Degree) < Std.PercentageThreshold; });
			// FindIndex gives the first matching plane or -1, and on -1 the default is kept.
			if (idx > -1)
			{
				cEnd = idx;
			}

			idx = Array.FindIndex(Data.CAngles, a => { return Math.Abs(a - Std.C180Degree) < Std.PercentageThreshold; });
			if (idx > -1)
			{
				cMiddle = idx;
			}

			idx = Array.FindIndex(Data.CAngles, a => { return Math.Abs(a - Std.C270Degree) < Std.PercentageThreshold; });
			if (idx > -1)
			{
				cStart = idx;
			}
			
			startIdx = 0;
			targetIdx = 0;
			switch (symmetry)
			{
				// The target is exclusive, so only plane 0 is written.
				case LdtSymmetry.IsotropicRotation:
					startIdx = 0;
					targetIdx = 1;
					break;
				case LdtSymmetry.MirrorCPlane0_180:
					startIdx = 0;
					targetIdx = cMiddle + 1; //Inclusive 180 degree
					break;
				case LdtSymmetry.MirrorCPlane0_90:
					startIdx = 0;
					targetIdx = cEnd + 1; //Inclusive 90 degree
					break;
				case LdtSymmetry.MirrorCPlane90_270:
					startIdx = cStart;
					// Starting at 270 and running past 360, for example from plane 18 to 31 with
					// CCount 24, relies on the modulo in WriteData to reach planes 0 to 6.
					targetIdx = startIdx + (Data.CCount / 2) + 1; //Inclusive 270 degree
					break;
				case LdtSymmetry.None:
					startIdx = 0;
					targetIdx = Data.CCount;
					break;
				// An unmatched symmetry leaves 0 and 0, so no intensities are written.
				default:
					break;
			}
		}
	}
}
