/*
 * Writes the converted well list as a CSV: a fixed block of instrument-style header lines, then a
 * Median section and a Count section. The constructor fixes the output path to SinglePlex.csv in
 * the temp folder and keeps the input path only to print it on the Session line. OutputDataFile
 * reads the "key=value" or "key=value=sample" entries built by CSMLxSinglePlexCvt, takes the
 * analyte columns from the first entry, and writes one row per filled well in each section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls
{
    public class CSMLxSinglePlexOutput
    {
        private const string EMPTY = "empty";
        private string m_OutputFilePath;
        private string m_InputFilePath;
        private const string OUTPUTFILENAME = "SinglePlex.csv";

        public string OutputFilePath
        {
            get { return m_OutputFilePath; }
        }

        public CSMLxSinglePlexOutput(string path)
        {
            this.m_InputFilePath = path;
            this.SetOutputFilePath();
        }

        private void SetOutputFilePath()
        {
            string _tmpPath = Path.GetTempPath();
            this.m_OutputFilePath = _tmpPath + OUTPUTFILENAME;
        }

        private List<string> GetHeaderText(int SampleNum)
        {
            List<string> HeaderText = new List<string>();
            string _currentDate = "";
            string _currentTime = "";
            try
            {
                // Stamped with the local date and time at writing; the time is in 12-hour form
                // with the AM/PM marker upper-cased.
                _currentDate = DateTime.Now.ToString("MM/dd/yyyy");
                _currentTime = DateTime.Now.ToString("hh:mm:ss tt");

                HeaderText.Add("Program,Luminex,,,");
                HeaderText.Add("Build,Version 1.7.69 ,,,");
                HeaderText.Add("Date," + _currentDate + "," + _currentTime.ToUpper() + ",,");
                HeaderText.Add(",,,,");

                HeaderText.Add("SN,LX10000000000,,,");
                HeaderText.Add("Session,\"" + this.m_InputFilePath + "\",,,");
                HeaderText.Add("Operator,N/A,,,");
                HeaderText.Add(",,,,");
                HeaderText.Add(",,,,");
                HeaderText.Add(",,,,");
                HeaderText.Add(",,,,");
                HeaderText.Add("Heater Temp,OFF,,,");
                HeaderText.Add(",,,,");
                // SampleNum is printed as given; OutputDataFile passes the count of all entries,
                // empty wells included.
                HeaderText.Add("Samples," + SampleNum + " Min Events,: 0 ,,");
                HeaderText.Add(",,,,");
                HeaderText.Add("Results,,,,");
                HeaderText.Add(",,,,");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return HeaderText;
        }

        private string GetDataListKey(List<string> dataList, int index)
        {
            // The key is the text before the first '='; Split always yields at least one item, so
            // a line without '=' is returned whole.
            string dataline = dataList[index];
            var keyValue = dataline.Split('=');
            if (keyValue.Length > 0)
            {
                return keyValue[0];
            }
            return "";
        }

        private string GetDataListValue(List<string> dataList, string key)
        {
            // Looks up by key rather than position, so if a key occurs twice, both rows get the
            // first entry's value.
            foreach (string dataline in dataList)
            {
                var keyValue = dataline.Split('=');
                if (keyValue.Length > 1)
                {
                    // Lookup is by exact key match.
                    if (keyValue[0].Equals(key))
                    {
                        return keyValue[1];
                    }
                }
            }
            return "";
        }

        private string GetDataListValue(string dataline, int analyteIndex)
        {
            var keyValue = dataline.Split('=');
            // Position-based variant: 0 is the key, 1 the value and 2 the sample; too few fields
            // give "".
            if (keyValue.Length > analyteIndex)
            {
                return keyValue[analyteIndex];
            }
            return "";
        }
        private string GetDataListSample(List<string> dataList, string key)
        {
            foreach (string dataline in dataList)
            {
                var keyValue = dataline.Split('=');
                // An entry without a third field gives an empty sample, which leaves the Sample
                // column blank.
                if (keyValue.Length > 2)
                {
                    if (keyValue[0].Equals(key))
                    {
                        return keyValue[2];
                    }
                }
            }
            return "";
        }

        private string GetDataListSample(string dataline, int sampleIndex)
        {
            var keyValue = dataline.Split('=');
            if (keyValue.Length > sampleIndex)
            {
                return keyValue[sampleIndex];
            }
            return "";
        }

        /// <summary>
        /// Writes the header and the median and count sections of the data list into the output file
        /// </summary>
        public void OutputDataFile(List<string> DataList)
        {
            int number_of_samples           = 0;
            List<string> HeaderText         = new List<string>();
            List<string> OutputContentData  = new List<string>();
            string key;
            string valueA;
            string valueB;

            number_of_samples = DataList.Count;
            HeaderText = GetHeaderText(number_of_samples);
            OutputContentData = new List<string>();

            try
            {
                string EndTime = Path.GetFileNameWithoutExtension(this.m_OutputFilePath);

                int analyteCount = 0;
                string outputHeader = "";
                string sampleColumn = "";
                // With no entries, the column header line is written empty.
                if (DataList.Count > 0)
                {
                    // The analyte count comes from the first entry only: its value split on commas
                    // with empty parts dropped; "120.5" gives one analyte and the header
                    // "Location,Sample,Analyte1,Total Events,Notes". An entry with no '=' throws
                    // here.
                    string value = DataList[0].Split('=')[1];
                    analyteCount= value.Split(new char[] { ',' },
                      StringSplitOptions.RemoveEmptyEntries).Length;

                    outputHeader = "Location,Sample";
                    for (int colIndex = 0; colIndex < analyteCount; colIndex++)
                    {
                        outputHeader = outputHeader + ",Analyte" + (colIndex+1).ToString();
                        sampleColumn = sampleColumn + ",0";
                    }
                    outputHeader = outputHeader + ",Total Events,Notes";
                }

                OutputContentData.Add("Data Type:,Median,,,");
                OutputContentData.Add(outputHeader);

                for (int i = 0; i < DataList.Count; i++)
                {
                    key = GetDataListKey(DataList, i);
                    valueA = GetDataListValue(DataList, key);
                    valueB = GetDataListSample(DataList, key);
                    // Wells still "empty", or with no value, are left out of both sections.
                    if (!valueA.Equals(EMPTY) && !valueA.Equals(""))
                    {
                        // Median rows hold the location, the sample, the stored value text and a
                        // fixed 200 under Total Events.
                        OutputContentData.Add(key + "," + valueB + "," + valueA + ",200,");
                    }
                }

                OutputContentData.Add("Data Type:,Count,,,");
                OutputContentData.Add(outputHeader);
                for (int i = 0; i < DataList.Count; i++)
                {
                    key = GetDataListKey(DataList, i);
                    valueA = GetDataListValue(DataList, key);
                    valueB = GetDataListSample(DataList, key);
                    if (!valueA.Equals(EMPTY) && !valueA.Equals(""))
                    {
                        // Count rows repeat the location and sample but put 0 in each analyte
                        // column, one per analyte counted above.
                        OutputContentData.Add(key + "," + valueB + sampleColumn + ",200,");
                    }
                }

                // The file is replaced, not appended, and the header lines come first.
                TextWriter tw = new StreamWriter(m_OutputFilePath, false);

                HeaderText.ForEach(s =>
                {
                    tw.WriteLine(s);
                });

                OutputContentData.ForEach(s =>
                {
                    tw.WriteLine(s);
                });

                tw.Close();

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // Rethrown after printing, so the caller sees the failure.
                throw;
            }
        }
    }
}
