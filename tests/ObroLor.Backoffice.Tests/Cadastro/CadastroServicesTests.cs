/*
 * Runs the registration services on the real repositories and on the database that BancoFixture
 * rebuilt. Each entity gets one round trip: include, read back with its joined names and
 * documents, alter, read again, delete. Each test seeds its own people through NovoAgente with ids
 * in the 8000s, so tests sharing the database don't meet on keys or documents. xUnit runs the
 * classes of one collection one at a time. Seeded people, types and agents stay in the database
 * after a test.
 */
using System.Linq;
using ObroLor.Backoffice.Business.Entities;
using ObroLor.Backoffice.Business.Services;
using ObroLor.Backoffice.Core.Exceptions;
using ObroLor.Backoffice.Data.Repository;
using Xunit;

namespace ObroLor.Backoffice.Tests.Cadastro
{
    /// <summary>
    /// Serviços de cadastro sobre os repositórios reais, como o DependencyConfig os liga.
    /// </summary>
    [Collection("Banco")]
    public class CadastroServicesTests
    {
        private readonly BancoFixture _banco;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets fresh services, while the
        /// database is shared through the fixture.
        /// </summary>
        private readonly AgenteTipoService _tipos = new AgenteTipoService(new AgenteTipoRepository());
        private readonly AgenteService _agentes = new AgenteService(new AgenteRepository());
        private readonly AgenteConfigService _configs = new AgenteConfigService(new AgenteConfigRepository());
        private readonly AgenteUsuarioService _usuarios = new AgenteUsuarioService(new AgenteUsuarioRepository());
        private readonly DispositivoService _dispositivos = new DispositivoService(new DispositivoRepository());

        public CadastroServicesTests(BancoFixture banco)
        {
            _banco = banco;
        }

        /// <summary>
        /// Agente novo de uma pessoa física (CPF) criada aqui com o id informado.
        /// </summary>
        private Agentes NovoAgente(int idPessoa)
        {
            // Seeds the person rows by plain SQL because no service is used for them here; the
            // document is the id padded to eleven digits, e.g. 8001 becomes "00000008001", the
            // CPFCNPJ later read back.
            _banco.Executar($"INSERT INTO PESSOA VALUES ({idPessoa}, 'Pessoa {idPessoa}', 1); INSERT INTO PESSOAFISICA VALUES ({idPessoa}, '{idPessoa:00000000000}')");
            var tipo = new AgenteTipos { Nome = "Tipo " + idPessoa, Situacao = 1 };
            // Incluir fills tipo.AgenteTipo_Id, which the agent below refers to.
            _tipos.Incluir(tipo);
            var agente = new Agentes { AgenteTipo_Id = tipo.AgenteTipo_Id, IdPessoa = idPessoa, Email = $"a{idPessoa}@x", Celular = "65" + idPessoa, Situacao = 1 };
            // Incluir fills agente.Agente_Id, which the tests use to find the row again.
            _agentes.Incluir(agente);
            return agente;
        }

        [Fact]
        public void AgenteTipo_inclui_com_proximo_id_altera_e_exclui()
        {
            var primeiro = new AgenteTipos { Nome = "Revenda", Situacao = 1 };
            var segundo = new AgenteTipos { Nome = "Correspondente", Situacao = 1 };
            _tipos.Incluir(primeiro);
            _tipos.Incluir(segundo);
            // The next id is one above the current largest: the second include gets the first's id
            // plus one and is also the table maximum.
            Assert.Equal(primeiro.AgenteTipo_Id + 1, segundo.AgenteTipo_Id);
            Assert.Equal(_tipos.Obter().Max(t => t.AgenteTipo_Id), segundo.AgenteTipo_Id);

            segundo.Nome = "Correspondente Bancário";
            segundo.Situacao = 0;
            _tipos.Alterar(segundo);
            // Reading back through Obter checks the stored row rather than the object that was
            // just changed.
            var lido = _tipos.Obter().Single(t => t.AgenteTipo_Id == segundo.AgenteTipo_Id);
            Assert.Equal("Correspondente Bancário", lido.Nome);
            Assert.Equal(0, lido.Situacao);

            _tipos.Excluir(segundo);
            Assert.DoesNotContain(_tipos.Obter(), t => t.AgenteTipo_Id == segundo.AgenteTipo_Id);
        }

        [Fact]
        public void Agente_e_pessoa_ida_e_volta_com_tipo_nome_e_documento()
        {
            var agente = NovoAgente(8001);
            // A second person with a company document and trade name; moving the agent to it must
            // replace the CPF in the agent's read with this CNPJ.
            _banco.Executar("INSERT INTO PESSOA VALUES (8002, 'Empresa 8002', 2); INSERT INTO PESSOAJURIDICA VALUES (8002, '12345678000199', 'Fantasia 8002')");
            Assert.Equal("Empresa 8002", new PessoaService(new PessoaRepository()).Obter().Single(p => p.IdPessoa == 8002).NomeRSocial);

            // Obter fills AgenteTipo, Pessoa and CPFCNPJ from the type, the person and the
            // PESSOAFISICA row seeded in NovoAgente.
            var lido = _agentes.Obter().Single(a => a.Agente_Id == agente.Agente_Id);
            Assert.Equal("Tipo 8001", lido.AgenteTipo);
            Assert.Equal("Pessoa 8001", lido.Pessoa);
            Assert.Equal("00000008001", lido.CPFCNPJ);

            agente.IdPessoa = 8002;
            agente.Observacao = "obs";
            agente.Situacao = 0;
            _agentes.Alterar(agente);
            lido = _agentes.Obter().Single(a => a.Agente_Id == agente.Agente_Id);
            Assert.Equal("12345678000199", lido.CPFCNPJ);
            Assert.Equal("Fantasia 8002", lido.NomeFantasia);
            Assert.Equal("obs", lido.Observacao);
            // Situacao is read back as a decimal here, so the expected value is 0m.
            Assert.Equal(0m, lido.Situacao);

            _agentes.Excluir(agente);
            Assert.DoesNotContain(_agentes.Obter(), a => a.Agente_Id == agente.Agente_Id);
        }

        [Fact]
        public void AgenteConfig_uma_por_agente_altera_e_exclui()
        {
            var agente = NovoAgente(8011);
            // Obter takes an int id, so the agent's id is converted once and reused.
            var id = (int)agente.Agente_Id;
            var config = new AgentesConfigs { Agente_Id = agente.Agente_Id, PercComissao = 2.5m, BolValMin = 10, BolValMax = 1000, BolAlerta = 1, BolVenctoDia = 5, BolValorTx = 1.99m, CreditoValLimite = 500 };
            _configs.Incluir(config);

            // A second configuration for the same agent is refused with DomainException; the reads
            // below show that the first one is unchanged.
            Assert.Throws<DomainException>(() => _configs.Incluir(config));
            var lida = _configs.Obter(id);
            Assert.Equal(2.5m, lida.PercComissao);
            Assert.Equal("Pessoa 8011", lida.Pessoa);
            Assert.Equal((short)1, lida.BolAlerta);

            config.BolAlerta = 0;
            config.BolBloq = 1;
            config.CreditoValLimite = 750.25m;
            _configs.Alterar(config);
            // The parameterless Obter also has to return the changed row, now with the agent's
            // CPFCNPJ joined in.
            lida = _configs.Obter().Single(c => c.Agente_Id == agente.Agente_Id);
            Assert.Equal((short)1, lida.BolBloq);
            Assert.Equal(750.25m, lida.CreditoValLimite);
            Assert.Equal("00000008011", lida.CPFCNPJ);

            _configs.Excluir(config);
            // Once the configuration is deleted, Obter by agent id gives null instead of throwing.
            Assert.Null(_configs.Obter(id));
        }

        [Fact]
        public void AgenteUsuario_ida_e_volta_e_buscas_de_duplicados()
        {
            var agente = NovoAgente(8021);
            var usuario = new AgenteUsuarios { Agente_Id = agente.Agente_Id, Nome = "Operador 8021", CPFCNPJ = "52998224725", Email = "op8021@x", Celular = "65990008021", Senha = "S", Token = "12345", Ativo = 1 };
            _usuarios.Incluir(usuario);

            // Each duplicate check (by agent, CPF/CNPJ, email, mobile) must find this one user; an
            // unknown email gives null.
            Assert.Equal(usuario.Usuario_Id, _usuarios.ObterByAgente((int)agente.Agente_Id).Single().Usuario_Id);
            Assert.Equal("Pessoa 8021", _usuarios.ObterByCpfCnpj("52998224725").Agente);
            Assert.Equal(usuario.Usuario_Id, _usuarios.ObterByEmail("op8021@x").Usuario_Id);
            Assert.Equal(usuario.Usuario_Id, _usuarios.ObterByCelular("65990008021").Usuario_Id);
            Assert.Null(_usuarios.ObterByEmail("ninguem@x"));

            usuario.Nome = "Operador Alterado";
            usuario.Ativo = 0;
            _usuarios.Alterar(usuario);
            var lido = _usuarios.ObterAll().Single(u => u.Usuario_Id == usuario.Usuario_Id);
            Assert.Equal("Operador Alterado", lido.Nome);
            Assert.Equal(0, lido.Ativo);

            _usuarios.Excluir(usuario);
            // After deletion, the CPF lookup finds nothing, so the document is free for reuse.
            Assert.Null(_usuarios.ObterByCpfCnpj("52998224725"));

            // Inclusões ao mesmo tempo tomam ids distintos.
            var simultaneos = Enumerable.Range(1, 8).Select(n => new AgenteUsuarios { Agente_Id = agente.Agente_Id, Nome = "Simultaneo " + n, CPFCNPJ = "8021" + n, Senha = "S", Ativo = 1 }).ToList();
            // The user created above was deleted, so these eight are the agent's only users; eight
            // distinct ids therefore means no two parallel includes took the same id.
            simultaneos.AsParallel().WithDegreeOfParallelism(8).ForAll(_usuarios.Incluir);
            Assert.Equal(8, _usuarios.ObterByAgente((int)agente.Agente_Id).Select(u => u.Usuario_Id).Distinct().Count());
        }

        [Fact]
        public void Dispositivo_ida_e_volta_com_operador_e_busca_por_serial()
        {
            var agente = NovoAgente(8031);
            // This operator has no password or token, which Incluir accepts.
            var operador = new AgenteUsuarios { Agente_Id = agente.Agente_Id, Nome = "Operador 8031", CPFCNPJ = "8031", Email = "op8031@x", Celular = "8031", Ativo = 1 };
            _usuarios.Incluir(operador);
            var dispositivo = new Dispositivos { TipoDisp = 1, Descricao = "POS 8031", Serial = "SER8031", Situacao = 1, RecDeb = 1, UsuarioAutonomo_Id = operador.Usuario_Id,
                                                 UF = "MT", LAT = -15.6m, ValMaxSangria = 500, IntegradorTEF = 1, Tempo_Sessao = 5, TamanhoBobina = 2200, SenhaTrocaBobina = "7600" };
            _dispositivos.Incluir(dispositivo);

            // Lookup by serial fills UsuarioAutonomo_Nome from the linked operator; an unknown
            // serial gives null.
            var lido = _dispositivos.Obter("SER8031");
            Assert.Equal(dispositivo.Dispositivo_Id, lido.Dispositivo_Id);
            Assert.Equal("Operador 8031", lido.UsuarioAutonomo_Nome);
            Assert.Equal(-15.6m, lido.LAT);
            Assert.Equal(2200, lido.TamanhoBobina);
            Assert.Null(_dispositivos.Obter("NAOEXISTE"));

            // Clearing the operator link must store null, as the read below checks, and not keep
            // the old id.
            dispositivo.UsuarioAutonomo_Id = null;
            dispositivo.Descricao = "POS 8031 B";
            dispositivo.RecDin = 1;
            _dispositivos.Alterar(dispositivo);
            lido = _dispositivos.Obter().Single(d => d.Dispositivo_Id == dispositivo.Dispositivo_Id);
            Assert.Null(lido.UsuarioAutonomo_Id);
            Assert.Equal("POS 8031 B", lido.Descricao);
            Assert.Equal(1, lido.RecDin);

            _dispositivos.Excluir(dispositivo);
            Assert.Null(_dispositivos.Obter("SER8031"));
        }
    }
}
