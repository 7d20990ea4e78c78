/*
 * Saves and restores a DevExpress GridView layout as template files. Save captures the grid's
 * layout stream, wraps it with a name and description in a CSMLxTemplateSerializer, and
 * binary-serializes that to a new file. LoadToTemplate reads a file back only for its metadata,
 * while Load applies the stored layout to the same grid. CSMLxTemplateBinder limits
 * deserialization to the two types a template file holds.
 */
using System;
using DevExpress.XtraGrid.Views.Layout;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DevExpress.XtraGrid.Views.Grid;

namespace MasterPlexPlus_UIControls
{
    public class CSMLxTemplateMgrDataGrid : CSMLxTemplateMgrBase
    {
        private GridView m_gridview;
        /// <summary>
        /// Uses ".mxtg" as the file extension; the other constructor lets the caller choose it.
        /// </summary>
        public CSMLxTemplateMgrDataGrid(string datapath, GridView gridview)
            : base(datapath, ".mxtg")
        {
            m_gridview = gridview;

        }

        public CSMLxTemplateMgrDataGrid(string datapath, string extension, GridView gridview)
            : base(datapath, extension)
        {
            m_gridview = gridview;
        }
        /// <summary>
        /// Only the name, description and author come from the file contents; the date is the file
        /// system's creation time, not a stored value.
        /// </summary>
        protected override CSMLxTemplate LoadToTemplate(string filename)
        {
            using (Stream tempStream = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new CSMLxTemplateBinder();
                CSMLxTemplateSerializer tmp = (CSMLxTemplateSerializer)bf.Deserialize(tempStream);

                FileInfo fileinfo = new FileInfo(filename);

                return new CSMLxTemplate(filename, tmp.Name, tmp.Description, tmp.Author, fileinfo.CreationTime);
            }
        }
        /// <summary>
        /// Each call writes a new file named by a fresh GUID, so saving never overwrites an earlier
        /// template, even one with the same name. The author is stored as an empty string.
        /// </summary>
        public override void Save(string tmptname, string description)
        {
            // Create file name
            string tempFileName = this.m_filepath + Guid.NewGuid().ToString() + m_ext;
            using (MemoryStream streamPropertiesSaved = new MemoryStream())
            {
                if (m_gridview != null)
                {
                    m_gridview.SaveLayoutToStream(streamPropertiesSaved);
                    streamPropertiesSaved.Position = 0;
                }
                else
                {
                    throw new Exception("Failed to save gridview layout. Gridview cannot be null. ");
                }

                CSMLxTemplateSerializer tmp = new CSMLxTemplateSerializer(streamPropertiesSaved, tmptname, description, "");

                using (Stream fs = File.Open(tempFileName, FileMode.Create))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, tmp);
                }
            }

        }

        /// <summary>
        /// Reads the template file, replays its layout onto the grid view given at construction,
        /// expands all its groups and returns that same grid view.
        /// </summary>
        public override object Load(string filename)
        {
            CSMLxTemplateSerializer tmp = null;
            using (Stream tempStream = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new CSMLxTemplateBinder();
                tmp = (CSMLxTemplateSerializer)bf.Deserialize(tempStream);
            }


            // ToArray copies the whole buffer into a fresh stream, so the layout is read from
            // position zero wherever the stored stream's position was left.
            using (MemoryStream streamProperties = new MemoryStream(tmp.Stream.ToArray()))
            {
                streamProperties.Position = 0;
                m_gridview.RestoreLayoutFromStream(streamProperties);
                m_gridview.ExpandAllGroups();
            }


            return m_gridview;

        }


    }

    /// <summary>
    /// Only the type name is compared; the assembly name is ignored. Any type other than
    /// CSMLxTemplateSerializer and MemoryStream stops deserialization with a
    /// SerializationException.
    /// </summary>
    internal sealed class CSMLxTemplateBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(CSMLxTemplateSerializer).FullName)
            {
                return typeof(CSMLxTemplateSerializer);
            }
            if (typeName == typeof(MemoryStream).FullName)
            {
                return typeof(MemoryStream);
            }
            throw new SerializationException("Unexpected type in template file: " + typeName);
        }
    }

    /// <summary>
    /// Holder written to template files: the grid layout bytes plus name, description and author,
    /// all set once by the constructor and exposed read-only.
    /// </summary>
    [Serializable]
    public class CSMLxTemplateSerializer
    {
        private MemoryStream m_ChartStream;
        public MemoryStream Stream
        {
            get { return this.m_ChartStream; }
        }
        private string m_name;
        public string Name
        {
            get { return m_name; }
        }
        private string m_des;
        public string Description
        {
            get { return m_des; }
        }
        private string m_author;
        public string Author
        {
            get { return m_author; }
        }

        public CSMLxTemplateSerializer(MemoryStream _ChartStream, string _Name, string _Des, string _Author)
        {
            this.m_ChartStream = _ChartStream;
            this.m_name = _Name;
            this.m_des = _Des;
            this.m_author = _Author;
        }
    }
}
