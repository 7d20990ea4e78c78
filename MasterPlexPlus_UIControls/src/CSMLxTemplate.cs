/*
 * Holds the descriptive details of a template file (path, name, description, author and creation
 * time), all set once by the constructor and exposed read-only.
 */
using System;

namespace MasterPlexPlus_UIControls
{
    public class CSMLxTemplate
    {
        private string m_filename = string.Empty;
        private string m_name = string.Empty;
        private string m_des = string.Empty;
        private string m_author = string.Empty;
        /// <summary>
        /// This current-time default is always replaced by the constructor's argument.
        /// </summary>
        private DateTime m_timecreated = DateTime.Now;

        public CSMLxTemplate( string filename,
                              string name,
                              string description,
                              string author,
                              DateTime time)
        {
            m_filename = filename;
            m_name = name ;
            m_des = description ;
            m_author = author;
            m_timecreated = time ;
        }

        public override string ToString()
        {
            // Returns the name alone, so anything that shows the object through ToString shows
            // only its name.
            return m_name;
        }

        public string FileName
        {
            get { return m_filename; }
        }
        public string Name 
        {
            get { return m_name ;}
        }
        public string Description 
        {
            get { return m_des; }
        }
        public string Author 
        {
            get { return m_author; }
        }
        public DateTime TimeCreated 
        {
            get { return m_timecreated; }
        }
        
    }


}
