using System;
using System.Collections.Generic;
using System.IO;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Keeps one kind of template as files of one extension in one folder. A derived manager says
    /// how a file is written (Save), read (Load) and described (LoadToTemplate); the template
    /// dialog lists, saves, deletes and picks files through this class and leaves the picked file
    /// in LoadFileName.
    /// </summary>
    public abstract class CSMLxTemplateMgrBase
    {
        /// <summary>
        /// Folder of the templates, ending with a separator so a file name can be appended.
        /// </summary>
        protected string m_filepath;
        protected string m_ext;
        /// <summary>
        /// Name of the root element of an XML template.
        /// </summary>
        protected string m_tmptid = "__MLx_Template";
        private string m_loadfilename = string.Empty;

        protected CSMLxTemplateMgrBase(string datapath, string extension)
        {
            // The products build the folder with Windows separators; they are turned into this
            // system's separator so the folder can be listed.
            m_filepath = datapath.Replace('\\', Path.DirectorySeparatorChar);
            if (!m_filepath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                m_filepath += Path.DirectorySeparatorChar;
            m_ext = extension;
        }

        /// <summary>
        /// The template file chosen in the template dialog.
        /// </summary>
        public string LoadFileName
        {
            get { return m_loadfilename; }
            set { m_loadfilename = value; }
        }

        protected abstract CSMLxTemplate LoadToTemplate(string filename);

        public abstract void Save(string tmptname, string description);

        public abstract object Load(string filename);

        /// <summary>
        /// Every readable template of this kind in the folder, oldest first. The folder is created
        /// when missing; a file that cannot be read as a template is left out.
        /// </summary>
        public List<CSMLxTemplate> GetTemplates()
        {
            Directory.CreateDirectory(m_filepath);
            List<CSMLxTemplate> list = new List<CSMLxTemplate>();
            foreach (string file in Directory.GetFiles(m_filepath, "*" + m_ext))
            {
                try
                {
                    CSMLxTemplate template = LoadToTemplate(file);
                    if (template != null)
                        list.Add(template);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Template " + file + " skipped: " + ex.Message);
                }
            }
            list.Sort(delegate(CSMLxTemplate a, CSMLxTemplate b) { return a.TimeCreated.CompareTo(b.TimeCreated); });
            return list;
        }

        public void Delete(CSMLxTemplate template)
        {
            File.Delete(template.FileName);
        }
    }
}
