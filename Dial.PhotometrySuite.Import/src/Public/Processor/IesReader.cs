/*
 * Turns the text of an IES file into the luminaire model. Keyword lines above TILT= give names and
 * metadata, and the numbers below it give the lamp data, angles and candela values. The candela
 * grid is scaled, its symmetry is found from the horizontal angles and expanded, and vertical
 * angles missing below the first are padded with zeros. The result becomes a light distribution, a
 * light emitting object with the opening sizes, and an equipment entry, all added to
 * data.ChangeModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Import.Public.Processor
{
    /// <summary>
    /// IESNA LM-63 (1986, 1991, 1995, 2002), photometric type C: keyword lines up to TILT=, then
    /// numbers separated by blanks or commas. Horizontal angles 0, 0-90, 0-180 and 90-270 give the
    /// Eulumdat symmetries 1, 4, 2 and 3. Vertical angles that start above 0 are filled down to 0
    /// with zeros. Candela values are multiplied by the multiplier and the ballast factor and kept
    /// per 1000 lm of lamp flux; absolute photometry (-1 lm per lamp) keeps candela with 1000 lm.
    /// </summary>
    internal static class IesReader
    {
        public static void Read(string text, IPhotometryData data, bool strict)
        {
            var lines = PhotometryFileTypeDetector.SplitLines(text);
            var keywords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Only the first TILT= line counts: lines above it are header, lines below it are
            // numeric data.
            var tiltLine = Array.FindIndex(lines, l => l.TrimStart().StartsWith("TILT=", StringComparison.OrdinalIgnoreCase));
            if (tiltLine < 0)
            {
                throw new ParserException("TILT", "The IES file has no TILT= line.");
            }

            // Keyword lines look like '[NAME] value'; other lines above TILT= are ignored.
            foreach (Match match in lines.Take(tiltLine).Select(l => Regex.Match(l, @"^\s*\[(\w+)\]\s*(.*)$")).Where(m => m.Success))
            {
                // TryAdd keeps the first value of a repeated keyword, and keys match without
                // regard to case.
                keywords.TryAdd(match.Groups[1].Value, match.Groups[2].Value.Trim());
            }

            // Each token keeps its 1-based line number for FieldReader's errors. Blanks, tabs and
            // commas all separate values, and empty tokens are dropped.
            var fields = new FieldReader(lines.Select((l, i) => (Text: l, Line: i + 1)).Skip(tiltLine + 1)
                .SelectMany(l => l.Text.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => (t, l.Line))).ToList());
            // Substring(5) strips 'TILT=' from the trimmed line. Only INCLUDE puts tilt data into
            // the numeric stream; any other value leaves nothing to skip.
            if (lines[tiltLine].Trim().Substring(5).Trim().Equals("INCLUDE", StringComparison.OrdinalIgnoreCase))
            {
                fields.Number(); // lamp-to-luminaire geometry
                // The count comes first, then that many angles followed by as many factors, hence
                // twice the count.
                fields.Numbers(2 * fields.Integer()); // tilt angles and factors
            }

            // The next thirteen numbers come in a fixed order: lamps, lumens per lamp, multiplier,
            // vertical and horizontal angle counts, photometric type, unit, width, length, height,
            // ballast factor, a spare factor and input watts.
            var lampCount = fields.Integer();
            var lumensPerLamp = fields.Number();
            var multiplier = fields.Number();
            var gCount = fields.Integer();
            var cCount = fields.Integer();
            var photometricType = fields.Integer();
            // Unit 1 is feet, at 304.8 mm each; any other value is taken as metres, so a width of
            // 0.5 with unit 2 becomes 500 mm.
            var toMillimetre = fields.Integer() == 1 ? 304.8 : 1000.0;
            var (width, length, height) = (fields.Number() * toMillimetre, fields.Number() * toMillimetre, fields.Number() * toMillimetre);
            var ballastFactor = fields.Number();
            fields.Number(); // ballast-lamp photometric factor (1995) or future use (2002)
            var inputWatts = fields.Number();
            // The type is checked only after the whole header is read, so a short file reports its
            // early end first.
            if (photometricType != 1)
            {
                throw new ParserException("photometricType", $"Only photometric type C (1) is read, this file is type {photometricType}.");
            }

            // Vertical angles come first, then horizontal ones, then the candela values, all
            // vertical values of one horizontal angle together.
            var gAngles = fields.Numbers(gCount);
            var hAngles = fields.Numbers(cCount);
            var candela = fields.Numbers(cCount * gCount);
            // Without strict, anything after the candela block is ignored.
            if (strict)
            {
                fields.CheckEnd();
            }

            // A negative lumens-per-lamp value marks absolute photometry.
            var isAbsolute = lumensPerLamp < 0;
            // For relative data, two lamps of 1500 lm give a flux of 3000.
            var flux = isAbsolute ? Std.ReferenceFlux : lampCount * lumensPerLamp;
            // Worked case: 200 cd with multiplier 1, ballast factor 1 and 3000 lm becomes 200 ×
            // 1000 / 3000 ≈ 66.7. Absolute data divides by the reference flux itself, so only the
            // multiplier and ballast factor apply. A zero flux gives all zeros rather than a
            // division by zero.
            var values = candela.Select(v => flux.IsZero() ? 0 : v * multiplier * ballastFactor * Std.ReferenceFlux / flux).ToArray();

            // The first and last horizontal angles, compared within Std.PercentageThreshold,
            // choose the symmetry in this order: a single plane gives Rotational, 0–90
            // QuadrantalPlanes, 0–180 HorizontalPlanes, 90–270 C90ToC270, and anything else None.
            var first = hAngles[0];
            var last = hAngles[^1];
            var symmetry = cCount == 1 ? LdtSymmetry.Rotational
                : first.IsZero() && Math.Abs(last - Std.C90Degree) < Std.PercentageThreshold ? LdtSymmetry.QuadrantalPlanes
                : first.IsZero() && Math.Abs(last - Std.C180Degree) < Std.PercentageThreshold ? LdtSymmetry.HorizontalPlanes
                : Math.Abs(first - Std.C90Degree) < Std.PercentageThreshold && Math.Abs(last - Std.C270Degree) < Std.PercentageThreshold ? LdtSymmetry.C90ToC270
                : LdtSymmetry.None;
            // With no symmetry, a closing plane at 360° is dropped as a repeat of 0°, so planes 0,
            // 90, 180, 270, 360 leave four.
            var cAngles = symmetry == LdtSymmetry.Rotational ? new[] { 0.0 }
                : symmetry == LdtSymmetry.None ? hAngles.Where(a => a < 360 - Std.PercentageThreshold).ToArray()
                : Symmetry.FullAngles(hAngles, symmetry);
            // The padding below relies on values holding cAngles.Length planes of gCount values
            // each, in the order of cAngles.
            values = Symmetry.Expand(cAngles, hAngles, values, gCount, symmetry);

            // Fill the lower hemisphere in front of each plane: 90..180 in 5° steps gets 0..85.
            var step = gCount > 1 ? gAngles[1] - gAngles[0] : 0;
            // Worked case: vertical angles 90, 95 … 180 give a step of 5 and 90 / 5 = 18 added
            // angles, 0 to 85. Only the first two angles set the step, and a list that starts at 0
            // or has a single angle adds none.
            var added = step > 0 ? (int)Math.Round(gAngles[0] / step) : 0;
            if (added > 0)
            {
                gAngles = Enumerable.Range(0, added).Select(i => i * step).Concat(gAngles).ToArray();
                // Each plane gets 'added' zeros in front of its own gCount values, which keeps the
                // per-plane grouping.
                values = Enumerable.Range(0, cAngles.Length).SelectMany(j => new double[added].Concat(values.Skip(j * gCount).Take(gCount))).ToArray();
            }

            // Missing keywords give empty strings, except NEARFIELD, which stays null.
            var luminaire = data.ChangeModel;
            luminaire.Manufacturer = keywords.GetValueOrDefault("MANUFAC", string.Empty);
            luminaire.ProductName = keywords.GetValueOrDefault("LUMINAIRE", string.Empty);
            luminaire.ProductNumber = keywords.GetValueOrDefault("LUMCAT", string.Empty);
            luminaire.Metadata.ReportNumber = keywords.GetValueOrDefault("TEST", string.Empty);
            luminaire.Metadata.Laboratory = keywords.GetValueOrDefault("TESTLAB", string.Empty);
            luminaire.Metadata.DateAndOperator = keywords.GetValueOrDefault("ISSUEDATE", string.Empty);
            luminaire.Metadata.NearfieldDistances = keywords.GetValueOrDefault("NEARFIELD");
            // Only rotational data gets the round geometry; every other symmetry is treated as
            // quadrangular.
            luminaire.Geometry = symmetry == LdtSymmetry.Rotational ? LdtGeometry.CRound : LdtGeometry.CQuadrangular;

            // The flux, the absolute flag and the number of padded vertical angles go along with
            // the expanded grid.
            var distribution = Core.Module.CreateLightDistribution(null, cAngles, gAngles, values, symmetry, flux, isAbsolute, added);
            var leo = Core.Module.CreateLightEmittingObject(distribution);
            // The multiplier is recorded here as well, although it is already folded into the
            // values above.
            leo.Photometry.ConversionFactor = multiplier;
            // The opening is given as width, length, height; a negative width and length of the
            // same size is a circle, which Eulumdat gives as a diameter with no width.
            (leo.Length, leo.Width) = (Math.Abs(width), width < 0 && width.Equals(length) ? 0 : Math.Abs(length));
            (leo.HeightC0, leo.HeightC90, leo.HeightC180, leo.HeightC270) = (Math.Abs(height), Math.Abs(height), Math.Abs(height), Math.Abs(height));
            luminaire.Leos.Add(leo);

            // The distribution also acts as its calculator. It gives the light output ratio, and
            // for absolute data its integrated flux stands in for the lamp flux the file does not
            // give.
            var calculations = (ILightDistributionCalculator)distribution;
            luminaire.LightOutputRatio = calculations.GetLightOutputRatio();
            // A negative lamp count marks absolute photometry in the model, as in Eulumdat.
            var equipment = (IEquipmentMutable)Core.Module.CreateEquipment(isAbsolute ? -lampCount : lampCount, keywords.GetValueOrDefault("LAMP", string.Empty),
                isAbsolute ? calculations.IntegratedFluxes.Sum : flux, string.Empty, string.Empty, inputWatts);
            // The ballast names come from the BALLAST and BALLASTCAT keywords and are empty when
            // those are absent.
            equipment.BallastDesignation = keywords.GetValueOrDefault("BALLAST", string.Empty);
            equipment.BallastArticleNumber = keywords.GetValueOrDefault("BALLASTCAT", string.Empty);
            luminaire.Equipments.Add(equipment);
        }
    }
}
