/*
 * Describes a product the host lists: identifying strings and an image, creating a named form or a
 * virtual form of given rows and columns, saving a form, reading a form's plate as a Component,
 * and merging forms.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using FactoryProduct.FenleLinData;

namespace FactoryProduct
{
    public interface IFactoryProduct
    {
        IFactoryHost Host
        {
            get;
            set;
        }

        string GetProName();
        string GetProGUID();
        string GetVersion();
        string GetFileExtension();
        string GetDataPath();
        Object GetProImage();

        Object CreateForm(string name);
        Object CreateVirtualForm(int row, int col);
        void Save(Object childform, bool asNew);
        /// <summary>
        /// FenleLinUtils can take this Component, but only a FenleLinPlate gives it rows and
        /// columns.
        /// </summary>
        Component GetPlate(Object childform);
        bool Merge(List<object> frmlist);

        bool Enabled 
        {
            get;
            set;
        }
    }
}
