/*
 * Plain data carriers for chart points, correlation group averages and sample amount pairs, plus a
 * filter that picks correlation points by group name.
 */
using System.Collections.Generic;
using FactoryProduct;


namespace MasterPlexPlus_EX.EXData
{
    public class ExChartPoint
    {
        public string name;
        public double mfi;
        public double normal;
        public int wellID;
    }
	
	public class EXCorCalcChartPoint
	{
		public string GroupName;
		public double groupMFIAvg;
		
		/// <summary>
		/// Returns a new list of the entries whose GroupName equals groupPoint's under ordinal
		/// string comparison, keeping their original order. The list is empty when nothing matches.
		/// </summary>
		public static List<EXCorCalcChartPoint> findAllByGroupName(List<EXCorCalcChartPoint> theList, EXCorCalcChartPoint groupPoint)
		{
			List<EXCorCalcChartPoint> list = new List<EXCorCalcChartPoint>();
			
			for(int i=0; i<theList.Count; i++)
			{
				if(theList[i].GroupName == groupPoint.GroupName)
				{
					list.Add(theList[i]);
				}
			}
			
			return list;
		}
	}

    public class SampleMFIPoint
    {
        public double mfi;
        public double sampleamount;
    }
}
