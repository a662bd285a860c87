/*
 * Tests the access checks in Seguranca against small DataTables and lists: URL permissions, module
 * abbreviations, action buttons and numeric rights. Each test covers an allowed case, a
 * case-sensitive or unknown miss, and null input, which is always refused.
 */
using System.Collections.Generic;
using System.Data;
using Utils.Classes;
using Utils.Struct;
using Xunit;

namespace ObroLor.Backoffice.Tests.Utils
{
    public class SegurancaTests
    {
        /// <summary>
        /// The column type comes from the first value, so at least one value is needed and all
        /// values must share that type.
        /// </summary>
        private static DataTable Tabela(string coluna, params object[] valores)
        {
            var tabela = new DataTable();
            tabela.Columns.Add(coluna, valores[0].GetType());
            foreach (var valor in valores) tabela.Rows.Add(valor);
            return tabela;
        }

        [Fact]
        public void ValidaAcessoPelaUrlContidaNoCaminho()
        {
            // The empty URL does not grant everything: "/Agente" is still refused. The lower-case
            // path shows that the containment check is case-sensitive.
            var permissoes = Tabela("URL", "", "/TipoAgente");
            Assert.True(Seguranca.ValidaAcessoUrl("/TipoAgente/Form", permissoes));
            Assert.False(Seguranca.ValidaAcessoUrl("/tipoagente/Form", permissoes));
            Assert.False(Seguranca.ValidaAcessoUrl("/Agente", permissoes));
            Assert.False(Seguranca.ValidaAcessoUrl("/TipoAgente", null));
        }

        [Fact]
        public void ValidaAcessoAoModuloPelaSigla()
        {
            var modulos = Tabela("SIGLAMODULO", "RF");
            Assert.True(Seguranca.ValidaAcessoModulo("RF", modulos));
            // Only the exact abbreviation matches, so a value with a quote inside finds nothing.
            Assert.False(Seguranca.ValidaAcessoModulo("R'F", modulos));
            Assert.False(Seguranca.ValidaAcessoModulo(null, modulos));
            Assert.False(Seguranca.ValidaAcessoModulo("RF", null));
        }

        [Fact]
        public void HabilitaSoBotaoLiberadoComONomeExato()
        {
            var botoes = new List<BotaoAcao> { new BotaoAcao { nomeBotao = "btnImprimir" } };
            Assert.True(Seguranca.HabilitaBotaoAcaoEspecifica(botoes, "btnImprimir"));
            // The button name must match exactly, including case.
            Assert.False(Seguranca.HabilitaBotaoAcaoEspecifica(botoes, "btnimprimir"));
            Assert.False(Seguranca.HabilitaBotaoAcaoEspecifica(null, "btnImprimir"));
        }

        [Fact]
        public void GetRightProcuraODireitoNaTabelaENaLista()
        {
            var direitos = Tabela("Direito", 1, 9);
            Assert.True(Seguranca.GetRight(9, direitos));
            Assert.False(Seguranca.GetRight(2, direitos));
            // The short? overload skips null entries, so a list of only null grants nothing, not
            // even right 0.
            Assert.True(Seguranca.GetRight(1, new short?[] { null, 1 }));
            Assert.False(Seguranca.GetRight(0, new short?[] { null }));
        }
    }
}
