/*
 * Computes per-treatment normalization factors from housekeeping genes. For each housekeeping
 * gene, a reference value from the first well of the given group is divided by every plate well's
 * background-including MFI. Each ratio is added to the entry for that well's treatment identifier,
 * and the totals are then divided by the gene count in a second pass. Results live in the public
 * dictionary and are computed once per instance.
 */
using FactoryProduct;
using System.Collections.Generic;

namespace MasterPlexPlus_EX.EXApp
{
    public class ExNormalizationData_INF : ExNormalizationData
    {
        public Dictionary<int, double> treatmentNormalizationFactors;
        private bool isCalculated = false;
        public ExNormalizationData_INF()
            : base()
        {
        }
        public void CalculateINFs(FactoryProduct.Component INFGroup, ExPlateAppCom plateApp, ExApp exApp)
        {
            // Later calls keep the first result, even when given different arguments.
            if (isCalculated) return;
            int ana = plateApp.getNumberofAnalytes();
            treatmentNormalizationFactors = new Dictionary<int, double>();
            FactoryProduct.Component[] wells = plateApp.getWellsByGrp(INFGroup);
            FactoryProduct.Component[] allwells = plateApp.getWells();
            List<int> genes = plateApp.getAllHouseKeeperGeneIDs();
            // With no housekeeping genes the dictionary stays empty and the flag stays unset, so a
            // later call recomputes.
            if (genes.Count == 0) return;
            double ratio = 0.0;
            for (int i = 0; i < genes.Count; i++)
            {
                // The reference value is read from the group's first well, so the group must
                // contain at least one well.
                double C = (double)((wells[0].GetChildByKey(10).GetChild(genes[i]).GetChildByKey((int)Component.ContainerTypes.PointData) as Leaf).Value);
                foreach (FactoryProduct.Component w in allwells)
                {
                    // For example, a reference of 200 and a well MFI of 100 add a ratio of 2 to
                    // that well's treatment.
                    ratio = C / exApp.GetMFIWithBkg(w, genes[i]);
                    int tid = (int)((w.GetChildByKey((int)Component.ContainerTypes.PlateWellMapTreatmentIdentifier) as Leaf).Value);
                    if (treatmentNormalizationFactors.ContainsKey(tid))
                    {
                        treatmentNormalizationFactors[tid] = treatmentNormalizationFactors[tid] + ratio;
                    }
                    else
                    {
                        treatmentNormalizationFactors.Add(tid, ratio);
                    }
                }
            }
            double hkGeneCount = (double)genes.Count;

            foreach (FactoryProduct.Component ww in allwells)
            {
                int tid = (int)((ww.GetChildByKey((int)Component.ContainerTypes.PlateWellMapTreatmentIdentifier) as Leaf).Value);
                treatmentNormalizationFactors[tid] = treatmentNormalizationFactors[tid] / hkGeneCount;
            }
            isCalculated = true;
        }
    }
}
