/*
 * Shows a view-only DevExpress dashboard of device data, caching the list in session and
 * refetching it from the dashboard service only once it is empty or older than a configurable
 * interval. Every Page_Load sets the timer to that interval, lets Pesquisar refresh the cache if
 * needed, then lets Bind register an in-memory data source under the name that
 * ASPxDashboard1_DataLoading answers with the cached list.
 */
using DevExpress.DashboardWeb;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Dtos;
using System;
using Utils.Classes;


namespace ObroLor.Backoffice.Web.Pages.Dashboard
{
    public partial class DashboardDispositivos : System.Web.UI.Page
    {
        private readonly IDashboardService _dashboardService;
        public DashboardDispositivos(IDashboardService dashboardService)
        {
            _dashboardService = dashboardService;
        }

        /// <summary>
        /// Session-backed cache of the device list; when nothing is stored, a new empty list is
        /// returned but not saved, and its Count of zero makes Pesquisar fetch.
        /// </summary>
        private ListDateTimeOfChange<DashboardDispositivoDto> Dados
        {
            get
            {
                try
                {
                    var lista = (ListDateTimeOfChange<DashboardDispositivoDto>)Page.Session["Dados_dashboard_dispositivos"];
                    if (lista == null)
                    {
                        return new ListDateTimeOfChange<DashboardDispositivoDto>();
                    }
                    return lista;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            set
            {
                Page.Session.Add("Dados_dashboard_dispositivos", value);
            }
        }

        public int TempoAtualizarDadosDispositivosEmMilisegundos
        {
            get
            {
                // A missing or non-integer setting falls back to 60000 ms; the same value drives
                // both the timer interval and the cache age limit.
                string _timerMilisegundos = System.Configuration.ConfigurationManager.AppSettings.Get("dashBoard_Dispositivo_Timer");
                if (int.TryParse(_timerMilisegundos, out var _ms))
                {
                    return _ms;
                }

                return 60000;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            ASPxTimer1.Interval = TempoAtualizarDadosDispositivosEmMilisegundos;
            ASPxDashboard1.WorkingMode = WorkingMode.ViewerOnly;
            Pesquisar();
            Bind();
        }

        protected void ASPxDashboard1_DataLoading(object sender, DataLoadingWebEventArgs e)
        {
            if (e.DataSourceName == "DispositivosDataSource")
            {
                e.Data = Dados;
            }
        }

        private void Pesquisar()
        {
            try
            {
                // Refetches when the cache is empty or stale: with 60000 ms and a list built at
                // 10:00:00, a load at 10:00:45 reuses it while one at 10:01:00 fetches again. An
                // empty service result is refetched on every load.
                if (Dados.Count == 0
                    || Dados.ChangeDateTime.AddMilliseconds(TempoAtualizarDadosDispositivosEmMilisegundos) <= DateTime.Now)
                {
                    Dados = new ListDateTimeOfChange<DashboardDispositivoDto>(_dashboardService.DadosDispositivos());
                }
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(ASPxDashboard1, Utilitarios.MensagemErro(e));
            }
        }

        private void Bind()
        {
            try
            {
                var _dataSource = new DevExpress.DashboardCommon.DashboardObjectDataSource("DispositivosDataSource",
                    Dados);

                var _storage = new DataSourceInMemoryStorage();
                // The registered name must equal the one checked in ASPxDashboard1_DataLoading, or
                // that handler never supplies data.
                _storage.RegisterDataSource("DispositivosDataSource", _dataSource.SaveToXml());

                ASPxDashboard1.SetDataSourceStorage(_storage);
            }
            catch (Exception e)
            {
                Utilitarios.Alerta(ASPxDashboard1, Utilitarios.MensagemErro(e));
            }
        }
    }

    /// <summary>
    /// List that stamps DateTime.Now in each constructor; Add or Remove calls do not touch
    /// ChangeDateTime, so it measures time since the list was built.
    /// </summary>
    public class ListDateTimeOfChange<T> : System.Collections.Generic.List<T>
    {
        public DateTime ChangeDateTime;

        public ListDateTimeOfChange() : base() { ChangeDateTime = DateTime.Now; }

        public ListDateTimeOfChange(int capacity) : base(capacity) { ChangeDateTime = DateTime.Now; }

        public ListDateTimeOfChange(System.Collections.Generic.IEnumerable<T> collection) : base(collection) { ChangeDateTime = DateTime.Now; }
    }
}
