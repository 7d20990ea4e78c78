/*
 * Loads small plate files in CSV, LXD, XML and XLS form through each FenleLin loader and checks
 * the plate the builder ends up with: analytes, size, names, MFI and bead counts, and the outlier
 * flag on values that could not be read. Each load pairs a fresh FenleLinPlateBuilder with a
 * loader made on that same builder, and the loaded plate is read back through PlateData's helpers.
 * The pipette tests then copy wells from one loaded plate into another through the shared
 * FenleLinPipette instance. It is cleared, given its plates, then drawn from and dispensed into,
 * in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using Xunit;
using static MasterPlexPlus.Tests.PlateData;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The loaders of FactoryProduct as the products call them: a builder, the loader, BuildObject.
    /// </summary>
    public class LoaderTests
    {
        [Fact]
        public void SectionCsvLoadsMedianAndCountBlocks()
        {
            // The loader is constructed with this builder and fills it, so the same instance is
            // passed to Load to get the finished plate.
            var builder = new FenleLinPlateBuilder();
            FenleLinPlate plate = Load(new FenleLinCsvLoader(File("xponent.csv"), builder), builder);

            Assert.Equal(new[] { "IL-6", "IL-8" }, Analytes(plate));
            Assert.Equal(8, plate.RowsCount);
            Assert.Equal(12, plate.ColsCount);
            Assert.Equal("MySession", plate.PlateName);
            Assert.Equal("Std2", SampleName(plate, "B1"));
            Assert.Equal(200.25, Mfi(plate, "A1", "IL-8"));
            Assert.Equal(75.25, Mfi(plate, "C2", "IL-6"));
            // Values are read by the integer form of a FenleLinKeyID, so each key is cast to int
            // both for the lookup and for the result.
            Assert.Equal(53, (int)Value(BeadSet(plate, "B1", "IL-8"), (int)FenleLinKeyID.COUNT));
            // A value that is not a number becomes 0 and is flagged.
            Component bad = BeadSet(plate, "C2", "IL-8");
            Assert.Equal(0.0, (double)Value(bad, (int)FenleLinKeyID.MFI));
            Assert.Equal(1, (int)Value(bad, (int)FenleLinKeyID.OUTLIERBS));

            // The same plate from a title row that ends with an analyte name, and from a batch file
            // ("1(1,A1)") whose blocks end in a summary row with no address.
            string text = System.IO.File.ReadAllText(File("xponent.csv"));
            // With Multiline, ^ matches at each line start, so every row that begins with a well
            // address (rows A to H) takes the quoted batch form; for example "C2,..." becomes
            // "\"1(1,C2)\",...".
            string batch = Regex.Replace(text, @"^([A-H]\d+),", "\"1(1,$1)\",", RegexOptions.Multiline);
            // The first variant drops ",Total Events" so the title row ends with an analyte name.
            // The second adds a row "1,,0,0,0" before each count block and at the end, giving
            // every block a closing summary row that has no address.
            foreach (string variant in new[] { text.Replace(",Total Events", ""), batch.Replace("DataType:,Count", "1,,0,0,0\nDataType:,Count") + "1,,0,0,0\n" })
            {
                // GetTempFileName creates the file; the finally block removes it even when an
                // assertion fails.
                string file = System.IO.Path.GetTempFileName();
                try
                {
                    System.IO.File.WriteAllText(file, variant);
                    // Each variant gets its own builder and loader, as the first load did.
                    builder = new FenleLinPlateBuilder();
                    plate = Load(new FenleLinCsvLoader(file, builder), builder);
                    Assert.Equal(new[] { "IL-6", "IL-8" }, Analytes(plate));
                    // Three wells means the extra summary rows of the batch variant added no
                    // wells.
                    Assert.Equal(3, plate.WellArray.GetSize());
                    Assert.Equal(75.25, Mfi(plate, "C2", "IL-6"));
                }
                finally
                {
                    System.IO.File.Delete(file);
                }
            }
        }

        [Fact]
        public void PlateCsvReadsOneRowPerWellAndAnalyte()
        {
            var builder = new FenleLinPlateBuilder();
            FenleLinPlate plate = Load(new FenleLinCsvLoader(File("msd.csv"), builder), builder);

            Assert.Equal(new[] { "IL-6", "IL-8" }, Analytes(plate));
            // The plate is sized from the Well column, wherever it stands.
            Assert.Equal(8, plate.RowsCount);
            Assert.Equal(12, plate.ColsCount);
            Assert.Equal("Std2", SampleName(plate, "B1"));
            Assert.Equal(2234.0, Mfi(plate, "A1", "IL-8"));
            Assert.Equal(890.0, Mfi(plate, "C2", "IL-6"));
            Assert.Equal(1, (int)Value(BeadSet(plate, "C2", "IL-8"), (int)FenleLinKeyID.OUTLIERBS));
        }

        [Fact]
        public void LxdLoadsRegionsAndWells()
        {
            var builder = new FenleLinPlateBuilder();
            FenleLinPlate plate = Load(new FenleLinLxdLoader(File("plate.lxd"), builder), builder);

            Assert.Equal(new[] { "IL-6", "IL-8" }, Analytes(plate));
            Assert.Equal("Std1", SampleName(plate, "A1"));
            Assert.Equal(200.0, Mfi(plate, "A1", "IL-8"));
            Assert.Equal(51, (int)Value(BeadSet(plate, "A1", "IL-8"), (int)FenleLinKeyID.COUNT));
            Assert.Equal(75.25, Mfi(plate, "C2", "IL-6"));
            // A region the well has no reading for is hidden.
            Assert.Equal(1, (int)Value(BeadSet(plate, "C2", "IL-8"), (int)FenleLinKeyID.OUTLIERBS));

            // The readings keep their point decimals where the culture writes a comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes the decimal separator as a comma, so 75.25 still coming back shows the
            // LXD values are not parsed with the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                builder = new FenleLinPlateBuilder();
                plate = Load(new FenleLinLxdLoader(File("plate.lxd"), builder), builder);
                Assert.Equal(75.25, Mfi(plate, "C2", "IL-6"));
            }
            finally
            {
                // CurrentCulture belongs to the thread, so it is put back in finally for the tests
                // that run after this one.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PlateXmlLoadsTheSavedTree()
        {
            var builder = new FenleLinPlateBuilder();
            // The XML loader is also told which key its root element stands for, here the plate.
            FenleLinPlate plate = Load(new FenleLinXmlLoader(File("plate.xml"), builder, (int)FenleLinKeyID.PLATE), builder);

            Assert.Equal(new[] { "IL-6", "IL-8" }, Analytes(plate));
            Assert.Equal("Plate1", plate.PlateName);
            Assert.Equal("Unk1", SampleName(plate, "B3"));
            Assert.Equal(100.5, Mfi(plate, "A1", "IL-6"));
            Assert.Equal(75.25, Mfi(plate, "B3", "IL-6"));
        }

        [Fact]
        public void XlsReadsTheFirstSheet()
        {
            var builder = new FenleLinPlateBuilder();
            FenleLinPlate plate = Load(new FenleLinXlsLoader(File("plate.xls"), builder), builder);

            Assert.Equal(new[] { "IL-6", "IL-8" }, Analytes(plate));
            Assert.Equal("P1", plate.PlateName);
            Assert.Equal("Std2", SampleName(plate, "B1"));
            Assert.Equal(100.5, Mfi(plate, "A1", "IL-6"));
            Assert.Equal(51, (int)Value(BeadSet(plate, "A1", "IL-8"), (int)FenleLinKeyID.COUNT));
            Assert.Equal(75.25, Mfi(plate, "C2", "IL-6"));
            Assert.Equal(1, (int)Value(BeadSet(plate, "C2", "IL-8"), (int)FenleLinKeyID.OUTLIERBS));
        }

        [Fact]
        public void BadFilesAreRefused()
        {
            // A loader refuses a file by returning false or by throwing the message the products show.
            Assert.True(Refused(() => new FenleLinCsvLoader(File("bad.csv"), new FenleLinPlateBuilder())));
            Assert.True(Refused(() => new FenleLinLxdLoader(File("bad.lxd"), new FenleLinPlateBuilder())));
            Assert.True(Refused(() => new FenleLinXmlLoader(File("bad.xml"), new FenleLinPlateBuilder(), (int)FenleLinKeyID.PLATE)));
            Assert.True(Refused(() => new FenleLinXlsLoader(File("bad.xls"), new FenleLinPlateBuilder())));
        }

        /// <summary>
        /// The constructor runs inside the try as well, so a loader that throws while being built
        /// counts as refused, just like one whose BuildObject returns false.
        /// </summary>
        private static bool Refused(Func<CMDLoader> loader)
        {
            try { return !loader().BuildObject(); }
            catch (Exception) { return true; }
        }

        [Fact]
        public void PipetteCopiesWellsIntoAnEmptyPlate()
        {
            var sbuilder = new FenleLinPlateBuilder();
            FenleLinPlate source = Load(new FenleLinCsvLoader(File("xponent.csv"), sbuilder), sbuilder);
            var dbuilder = new FenleLinPlateBuilder();
            // The destination starts as an empty plate; GetRoot hands back the plate the builder
            // made.
            Assert.True(dbuilder.BuildEmptyPlate());
            FenleLinPlate dest = (FenleLinPlate)dbuilder.GetRoot();

            FenleLinPipette pipette = FenleLinPipette.Instance;
            // Instance is shared by every test, so it is cleared before its plates are set and
            // before anything is drawn.
            pipette.ClearPipette();
            pipette.SourcePlate = source;
            pipette.DestinationPlate = dest;
            Assert.True(pipette.Draw(new List<int> { Wid(source, "A1"), Wid(source, "B1") }));
            Assert.True(pipette.SetDefaultBidx());
            // The two drawn wells land in order: A1 goes to D5 (IL-6 100.5) and B1 goes to E5
            // (IL-8 60.0).
            Assert.True(pipette.Dispense(new List<int> { Wid(dest, "D5"), Wid(dest, "E5") }, dbuilder));

            Assert.Equal(new[] { "IL-6", "IL-8" }, Analytes(dest));
            Assert.Equal(100.5, Mfi(dest, "D5", "IL-6"));
            Assert.Equal(60.0, Mfi(dest, "E5", "IL-8"));
            // Only the dispensed wells exist on the destination, so A1 there is still null.
            Assert.Null(dest.GetWell(Wid(dest, "A1")));
        }

        [Fact]
        public void PipetteFromOneAnchorSkipsTheWellsOffThePlate()
        {
            var sbuilder = new FenleLinPlateBuilder();
            FenleLinPlate source = Load(new FenleLinXmlLoader(File("plate_4x6.xml"), sbuilder, (int)FenleLinKeyID.PLATE), sbuilder);
            var dbuilder = new FenleLinPlateBuilder();
            // The destination is loaded from the same 4x6 file, so its wells already exist for the
            // dispense to fill.
            FenleLinPlate dest = Load(new FenleLinXmlLoader(File("plate_4x6.xml"), dbuilder, (int)FenleLinKeyID.PLATE), dbuilder);

            FenleLinPipette pipette = FenleLinPipette.Instance;
            pipette.ClearPipette();
            pipette.SourcePlate = source;
            pipette.DestinationPlate = dest;
            // The wells keep their offsets from the first drawn well, A1: A3 is two columns to the
            // right and B1 is one row down.
            Assert.True(pipette.Draw(new List<int> { Wid(source, "A1"), Wid(source, "A3"), Wid(source, "B1") }));
            pipette.SetDefaultBidx();
            // From anchor A5, A3 would land on A7, past the sixth column, and is left out.
            Assert.True(pipette.Dispense(new List<int> { Wid(dest, "A5") }, dbuilder));

            string analyte = Analytes(source)[0];
            Assert.Equal(Mfi(source, "A1", analyte), Mfi(dest, "A5", analyte));
            Assert.Equal(Mfi(source, "B1", analyte), Mfi(dest, "B5", analyte));
        }
    }
}
