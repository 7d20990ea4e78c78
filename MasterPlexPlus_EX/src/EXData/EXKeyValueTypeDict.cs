/*
 * Maps each EX key to a boxed default value whose runtime type, Int32 for 0 or Double for 0.0,
 * gives the value type used for that key during XML serialization. The map is built on the first
 * getKey call and reused after that.
 */
using System.Collections.Generic;
using System;

namespace MasterPlexPlus_EX.EXData
{
	/// <summary>
    /// Dictionary to hold variable type for different key during xml serialization
	/// </summary>
	static class EXKeyValueTypeDict
	{
        private static Dictionary<EXKeyID, Object> mTypeDict;

		public static Object getKey(EXKeyID key)
		{
			if (mTypeDict == null) {
                setKeys();      //initializing dictionary
			}
			// A key not added in setKeys makes the indexer throw KeyNotFoundException.
			return mTypeDict[key];
		}

        private static void setKeys() {
            mTypeDict = new Dictionary<EXKeyID, object>();
            
            // The literal decides the stored type: 0 boxes an int and 0.0 boxes a double, so
            // changing one changes the type getKey reports for that key.
            mTypeDict.Add(EXKeyID.EX_ATTRIBUTES, 0);
            mTypeDict.Add(EXKeyID.EX_BEADCOLOR, 0);
            mTypeDict.Add(EXKeyID.EX_BKGGRP, 0);
            mTypeDict.Add(EXKeyID.EX_CALCTYPE, 0);
            mTypeDict.Add(EXKeyID.EX_CONSTVAL, 0.0);
            mTypeDict.Add(EXKeyID.EX_CTLGRP, 0);
            mTypeDict.Add(EXKeyID.EX_CV, 0.0);
            mTypeDict.Add(EXKeyID.EX_FC, 0.0);
            mTypeDict.Add(EXKeyID.EX_FCAVG, 0.0);
            mTypeDict.Add(EXKeyID.EX_FCSTDDEV, 0.0);
            mTypeDict.Add(EXKeyID.EX_HKBID, 0);
            mTypeDict.Add(EXKeyID.EX_HKGENE, 0);
            mTypeDict.Add(EXKeyID.EX_ISNORMED, 0);
            mTypeDict.Add(EXKeyID.EX_NORMALAVG, 0.0);
            mTypeDict.Add(EXKeyID.EX_NORMALIZED, 0.0);
            mTypeDict.Add(EXKeyID.EX_NORMALSTDDEV, 0.0);
            mTypeDict.Add(EXKeyID.EX_NORMTYPE, 0);
            mTypeDict.Add(EXKeyID.EX_SINGLEBID, 0);
            mTypeDict.Add(EXKeyID.EX_TMTGRP, 0);
            mTypeDict.Add(EXKeyID.EX_CONCDIL, 0.0);

            Object temp;
            foreach (EXKeyID key in Enum.GetValues(typeof(EXKeyID))) {
                temp = null;
                mTypeDict.TryGetValue(key, out temp);
            }
        }
	}
}
