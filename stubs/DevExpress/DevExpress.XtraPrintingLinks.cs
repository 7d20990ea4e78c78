// Stand-in for the DevExpress.XtraPrintingLinks namespace (DevExpress printing), which is not to be
// had here. Written from the callers in this repository: a CompositeLink prints its links one after
// another in a single document, BreakSpace apart.
using System.Collections.Generic;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrintingLinks
{
    public class CompositeLink : Link
    {
        public CompositeLink() { Links = new List<object>(); }

        public CompositeLink(PrintingSystem ps) : base(ps) { Links = new List<object>(); }

        public List<object> Links { get; private set; }

        /// <summary>Vertical space (1/100 inch) between the links' areas.</summary>
        public int BreakSpace { get; set; }

        internal override void BuildSections(PrintingSystem ps, List<DocSection> sections)
        {
            bool first = true;
            foreach (object o in Links)
            {
                Link link = o as Link;
                if (link == null) continue;
                int before = sections.Count;
                link.BuildSections(ps, sections);
                if (!first && sections.Count > before) sections[before].SpaceBefore = BreakSpace;
                first = false;
            }
        }
    }
}
