/*
 * Exposes the host's product and plugin lists, which each product reaches through its Host
 * property.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using FactoryProduct.FenleLinData;

namespace FactoryProduct
{
    public interface IFactoryHost
    {
        List<IFactoryProduct> ProductList { get; }
        List<IPlugin> PluginList { get; }
    }
}
