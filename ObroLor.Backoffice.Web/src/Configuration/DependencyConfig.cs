/*
 * Maps every business service and data repository interface to its concrete class in the Unity
 * container passed in. Register must run before anything is resolved from that container.
 * Registrations carry no lifetime manager, so Unity builds a new instance on each resolve. Most
 * entries come in repository/service pairs per entity. A few register only one side, or register
 * external API clients. Registering the same interface again replaces the earlier default mapping,
 * so each interface should appear once.
 */
using System.Web;
using Unity;
using Utils.Classes;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Services;
using ObroLor.Backoffice.Data.Repository;
using ObroLor.Backoffice.Integration.BigPag;
using ObroLor.Backoffice.Integration.BigPag.Contracts;
using ObroLor.Backoffice.Integration.RecargaParceiro;
using ObroLor.Backoffice.Integration.RecargaParceiro.Contracts;

namespace ObroLor.Backoffice.Web.Configuration
{
    internal static class DependencyConfig
    {
        internal static void Register(IUnityContainer unityContainer)
        {
            #region [ Pessoa ]

            // Order inside the method does not matter, because resolution happens only after all
            // mappings exist.
            unityContainer.RegisterType<IPessoaRepository, PessoaRepository>();
            unityContainer.RegisterType<IPessoaService, PessoaService>();

            #endregion

            #region [ Usuario ]

            unityContainer.RegisterType<IUsuarioRepository, UsuarioRepository>();
            unityContainer.RegisterType<IUsuarioService, UsuarioService>();

            #endregion

            #region [ Tabela ]

            // Each entity follows the same pattern: repository first, then service. A new entity
            // should register both.
            unityContainer.RegisterType<IAgenteTipoRepository, AgenteTipoRepository>();
            unityContainer.RegisterType<IAgenteTipoService, AgenteTipoService>();
            unityContainer.RegisterType<IAgenteRepository, AgenteRepository>();
            unityContainer.RegisterType<IAgenteService, AgenteService>();
            unityContainer.RegisterType<IAgenteConfigRepository, AgenteConfigRepository>();
            unityContainer.RegisterType<IAgenteConfigService, AgenteConfigService>();
            unityContainer.RegisterType<IDispositivoRepository, DispositivoRepository>();
            unityContainer.RegisterType<IDispositivoService, DispositivoService>();
            unityContainer.RegisterType<IAgenteUsuarioRepository, AgenteUsuarioRepository>();
            unityContainer.RegisterType<IAgenteUsuarioService, AgenteUsuarioService>();
            unityContainer.RegisterType<ITransacaoRepository, TransacaoRepository>();
            unityContainer.RegisterType<ITransacaoService, TransacaoService>();
            unityContainer.RegisterType<ITransacaoTefRepository, TransacaoTefRepository>();
            unityContainer.RegisterType<ITransacaoTefService, TransacaoTefService>();
            unityContainer.RegisterType<ICaixaRepository, CaixaRepository>();
            unityContainer.RegisterType<ICaixaService, CaixaService>();
            unityContainer.RegisterType<ICaixaTituloRepository, CaixaTituloRepository>();
            unityContainer.RegisterType<ICaixaTituloService, CaixaTituloService>();
            unityContainer.RegisterType<IMovimentoRepository, MovimentoRepository>();
            unityContainer.RegisterType<IMovimentoService, MovimentoService>();
            unityContainer.RegisterType<ITransacaoPixRepository, TransacaoPixRepository>();
            unityContainer.RegisterType<ITransacaoPixService, TransacaoPixService>();
            
            // Clients for the partner recharge and BigPag external APIs. They resolve like any
            // other type, so code that depends on these interfaces can receive them from the
            // container.
            unityContainer.RegisterType<IRecargaParceiroAPI, RecargaParceiroAPI>();
            // Only the repository is registered for reimbursements; no service interface for them
            // is mapped here.
            unityContainer.RegisterType<ITransacaoReembolsoRepository, TransacaoReembolsoRepository>();
            unityContainer.RegisterType<IBigPagAPI, BigPagAPI>();
            // Only a service is registered for reconciliation; no repository of its own is mapped
            // here.
            unityContainer.RegisterType<IConciliacaoService, ConciliacaoService>();
            unityContainer.RegisterType<ITransacaoAppPixRepository, TransacaoAppPixRepository>();
            unityContainer.RegisterType<ITransacaoAppPixService, TransacaoAppPixService>();
            // Service is listed before repository here, unlike the other pairs; the order has no
            // effect.
            unityContainer.RegisterType<ITransacaoAppTefService, TransacaoAppTefService>();
            unityContainer.RegisterType<ITransacaoAppTefRepository, TransacaoAppTefRepository>();
            
            // Dashboard data and service, used by the DashboardDispositivos page routed in
            // RouterConfig.
            unityContainer.RegisterType<IDashboardService, DashboardService>();
            unityContainer.RegisterType<IDashboardRepository, DashboardRepository>();
            
            #endregion
        }
    }
}
