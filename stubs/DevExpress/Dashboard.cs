// Stands in for the DevExpress web dashboard (not served by any registry): each registered data source
// is asked for its data through DataLoading and shown as a table of the rows' properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Xml.Linq;
using DevExpress.Data.Helpers;
using DevExpress.Web;

namespace DevExpress.DashboardCommon
{
    /// <summary>Its XML names the source; the data itself comes from DataLoading.</summary>
    public class DashboardObjectDataSource
    {
        public DashboardObjectDataSource(string name, object dataSource)
        {
            Name = name;
            DataSource = dataSource;
        }

        public string Name { get; set; }
        public object DataSource { get; set; }

        public XElement SaveToXml() => new XElement("ObjectDataSource", new XAttribute("Name", Name));
    }
}

namespace DevExpress.DashboardWeb
{
    public enum WorkingMode { Designer, Viewer, ViewerOnly }

    public class DataSourceInMemoryStorage
    {
        internal readonly Dictionary<string, XElement> Fontes = new Dictionary<string, XElement>();

        public void RegisterDataSource(string dataSourceID, XElement dataSourceXml) => Fontes[dataSourceID] = dataSourceXml;
    }

    public class DataLoadingWebEventArgs : EventArgs
    {
        public string DataId { get; internal set; }
        public string DataSourceName { get; internal set; }
        public object Data { get; set; }
    }

    public delegate void DataLoadingWebEventHandler(object sender, DataLoadingWebEventArgs e);

    /// <summary>Always shows the data; WorkingMode is kept as set.</summary>
    public class ASPxDashboard : ASPxWebControl
    {
        DataSourceInMemoryStorage armazenamento;

        public WorkingMode WorkingMode { get; set; }
        public event DataLoadingWebEventHandler DataLoading;

        public void SetDataSourceStorage(DataSourceInMemoryStorage storage) => armazenamento = storage;

        protected override void RenderContents(HtmlTextWriter w)
        {
            foreach (var fonte in armazenamento?.Fontes ?? new Dictionary<string, XElement>())
            {
                var e = new DataLoadingWebEventArgs { DataId = fonte.Key, DataSourceName = (string)fonte.Value.Attribute("Name") };
                DataLoading?.Invoke(this, e);
                var linhas = Vinculo.Linhas(e.Data).ToList();
                var campos = linhas.Count == 0 ? new List<PropertyDescriptor>() : TypeDescriptor.GetProperties(linhas[0]).Cast<PropertyDescriptor>().ToList();
                w.Write("<h3>" + Cod(e.DataSourceName) + "</h3>" + Tabela(campos.Select(c => Cod(c.DisplayName)), linhas.Select(l => campos.Select(c => Cod(c.GetValue(l))))));
            }
        }
    }
}
