/*
 * Helpers that load a plate and read values back from its component tree. Load builds the plate
 * through the loader and returns the builder's root. The readers take a well address such as "B3",
 * turn it into a well id with FenleLinUtils, and read leaf values by key. BeadSet first finds the
 * bead id for the analyte's name in BeadInfoArray. It then scans the well's bead set array for the
 * set with that BEADIDX. Mfi and the test code use the set it finds.
 */
using System.IO;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// Reads values back from a loaded plate, and finds the sample files.
    /// </summary>
    static class PlateData
    {
        public static string File(string name)
        {
            // Sample files sit in a "data" folder beside the test assembly, not in the working
            // directory.
            return Path.Combine(Path.GetDirectoryName(typeof(PlateData).Assembly.Location), "data", name);
        }

        public static FenleLinPlate Load(CMDLoader loader, FenleLinPlateBuilder builder)
        {
            // The test fails here if BuildObject returns false, before the root is cast to a
            // plate.
            Xunit.Assert.True(loader.BuildObject());
            return (FenleLinPlate)builder.GetRoot();
        }

        /// <summary>
        /// The child under the key is cast to Leaf, so it must be a leaf.
        /// </summary>
        public static object Value(Component c, int key)
        {
            return ((Leaf)c.GetChildByKey(key)).Value;
        }

        public static int Wid(FenleLinPlate plate, string address)
        {
            return new FenleLinUtils(plate).TranslateToNumber(address);
        }

        /// <summary>
        /// The bead set of a well for the analyte of that name, or null.
        /// </summary>
        public static Component BeadSet(FenleLinPlate plate, string address, string analyte)
        {
            // With no matching analyte, bid stays -1 and the second loop matches only a set whose
            // index is -1. If two names match, the last one wins.
            int bid = -1;
            Component infos = plate.BeadInfoArray;
            for (int i = 0; i < infos.GetSize(); i++)
            {
                FenleLinBeadInfo info = (FenleLinBeadInfo)infos.GetChild(i);
                if (info.BeadName == analyte)
                    bid = info.BeadId;
            }
            Component well = plate.GetWell(Wid(plate, address));
            Component sets = well.GetChildByKey((int)FenleLinKeyID.BEADSETARRAY);
            for (int i = 0; i < sets.GetSize(); i++)
            {
                if ((int)Value(sets.GetChild(i), (int)FenleLinKeyID.BEADIDX) == bid)
                    return sets.GetChild(i);
            }
            return null;
        }

        public static double Mfi(FenleLinPlate plate, string address, string analyte)
        {
            // The analyte must have a set in that well: a null from BeadSet goes straight into
            // Value.
            return (double)Value(BeadSet(plate, address, analyte), (int)FenleLinKeyID.MFI);
        }

        public static string SampleName(FenleLinPlate plate, string address)
        {
            Component attr = plate.GetWell(Wid(plate, address)).GetChildByKey((int)FenleLinKeyID.WELLATTR);
            return (string)Value(attr, (int)FenleLinKeyID.WELLNAME);
        }

        public static string[] Analytes(FenleLinPlate plate)
        {
            Component infos = plate.BeadInfoArray;
            // Names come in BeadInfoArray order, one per entry.
            string[] names = new string[infos.GetSize()];
            for (int i = 0; i < names.Length; i++)
                names[i] = ((FenleLinBeadInfo)infos.GetChild(i)).BeadName;
            return names;
        }
    }
}
