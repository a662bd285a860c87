/*
 * Persists devices in RECPOS_DISPOSITIVO with Dapper, using one connection per method that is
 * closed in finally. Both reads share one SELECT that also fetches the name of the device's
 * autonomous user. Incluir and Alterar bind the same parameter object from Parametros, so both
 * statements draw on one property set. Incluir assigns the next id through ObterProximoId before
 * inserting, and every failure is rethrown as a plain Exception that keeps only the original
 * message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Dispositivos em RECPOS_DISPOSITIVO; o operador autônomo (USUARIOAUTONOMO_ID) é um usuário de RECPOS_USUARIO.
    /// </summary>
    public class DispositivoRepository : RepositorioBase, IDispositivoRepository
    {
        /// <summary>
        /// The LEFT JOIN keeps devices with no autonomous user, or whose user row is missing;
        /// USUARIOAUTONOMO_NOME is then null. D.* returns every column, each mapped only when
        /// Dispositivos has a property of that name.
        /// </summary>
        private const string Consulta = "SELECT D.*, U.NOME AS USUARIOAUTONOMO_NOME FROM RECPOS_DISPOSITIVO D" +
                                        " LEFT JOIN RECPOS_USUARIO U ON D.USUARIOAUTONOMO_ID = U.USUARIO_ID";

        public void Incluir(Dispositivos dispositivo)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // The id is written onto the passed object from MAX+1, read on a separate
                // connection, before the INSERT runs.
                dispositivo.Dispositivo_Id = ObterProximoId();
                // Each listed column needs a placeholder at the same position in VALUES, and each
                // placeholder needs a matching property in Parametros.
                string comando = "INSERT INTO RECPOS_DISPOSITIVO (DISPOSITIVO_ID, TIPODISP, DESCRICAO, SERIAL, SITUACAO, RECDIN, RECDINCEL, RECDEB, RECDEBCEL, " +
                                 "RECCRED, RECCREDCEL, RECPIX, TELASEMPRELIGADA, IMPRECIBOCLIENTE, USUARIOAUTONOMO_ID, IDPAIS, UF, IDMUNICIPIO, MUNICIPIO, " +
                                 "LOGRADOURO, NUMERO, BAIRRO, COMPLEMENTO, CEP, LAT, LNG, IDPARCEIRO_BIL, IDUSUARIO_BIL, VALMINSANGRIA, VALMAXSANGRIA, " +
                                 "INTEGRADORTEF, TEMPO_SESSAO, TAMANHOBOBINA, PERCENTUALALERTABOBINA, SENHATROCABOBINA, SUPORTECELULAR, SUPORTEEMAIL, " +
                                 "LOGERRO, LOGINFORMACAO, LOGDEBUG) " +
                                 "VALUES (:dispositivo_Id, :tipoDisp, :descricao, :serial, :situacao, :recDin, :recDinCel, :recDeb, :recDebCel, " +
                                 ":recCred, :recCredCel, :recPix, :telaSempreLigada, :impReciboCliente, :usuarioAutonomo_Id, :idPais, :uf, :idMunicipio, :municipio, " +
                                 ":logradouro, :numero, :bairro, :complemento, :cep, :lat, :lng, :idParceiro_Bil, :idUsuario_Bil, :valMinSangria, :valMaxSangria, " +
                                 ":integradorTEF, :tempo_Sessao, :tamanhoBobina, :percentualAlertaBobina, :senhaTrocaBobina, :suporteCelular, :suporteEmail, " +
                                 ":logErro, :logInformacao, :logDebug)";
                // The parameter object also carries Dispositivo_Id, which here supplies the new
                // key.
                conexao.Execute(comando, Parametros(dispositivo));
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                // Close and Dispose run whether the statement succeeded or threw.
                conexao.Close();
                conexao.Dispose();
            }
        }

        public void Alterar(Dispositivos dispositivo)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // Rewrites every column except DISPOSITIVO_ID from the object, so callers must
                // send the full record; properties left unset are written as they are.
                string comando = "UPDATE RECPOS_DISPOSITIVO SET TIPODISP = :tipoDisp, DESCRICAO = :descricao, SERIAL = :serial, SITUACAO = :situacao, " +
                                 "RECDIN = :recDin, RECDINCEL = :recDinCel, RECDEB = :recDeb, RECDEBCEL = :recDebCel, RECCRED = :recCred, RECCREDCEL = :recCredCel, " +
                                 "RECPIX = :recPix, TELASEMPRELIGADA = :telaSempreLigada, IMPRECIBOCLIENTE = :impReciboCliente, USUARIOAUTONOMO_ID = :usuarioAutonomo_Id, " +
                                 "IDPAIS = :idPais, UF = :uf, IDMUNICIPIO = :idMunicipio, MUNICIPIO = :municipio, LOGRADOURO = :logradouro, NUMERO = :numero, " +
                                 "BAIRRO = :bairro, COMPLEMENTO = :complemento, CEP = :cep, LAT = :lat, LNG = :lng, IDPARCEIRO_BIL = :idParceiro_Bil, " +
                                 "IDUSUARIO_BIL = :idUsuario_Bil, VALMINSANGRIA = :valMinSangria, VALMAXSANGRIA = :valMaxSangria, INTEGRADORTEF = :integradorTEF, " +
                                 "TEMPO_SESSAO = :tempo_Sessao, TAMANHOBOBINA = :tamanhoBobina, PERCENTUALALERTABOBINA = :percentualAlertaBobina, " +
                                 "SENHATROCABOBINA = :senhaTrocaBobina, SUPORTECELULAR = :suporteCelular, SUPORTEEMAIL = :suporteEmail, " +
                                 "LOGERRO = :logErro, LOGINFORMACAO = :logInformacao, LOGDEBUG = :logDebug" +
                                 " WHERE DISPOSITIVO_ID = :dispositivo_Id";
                // Same parameters as Incluir. Here Dispositivo_Id only drives the WHERE, and an
                // unknown id updates nothing without raising an error.
                conexao.Execute(comando, Parametros(dispositivo));
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                conexao.Close();
                conexao.Dispose();
            }
        }

        public void Excluir(Dispositivos dispositivo)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "DELETE FROM RECPOS_DISPOSITIVO WHERE DISPOSITIVO_ID = :dispositivo_Id";
                // Only the id is bound; deleting an id with no row affects nothing.
                conexao.Execute(comando, new { dispositivo.Dispositivo_Id });
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                conexao.Close();
                conexao.Dispose();
            }
        }

        public IEnumerable<Dispositivos> Obter()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // Ordered by description; Dapper's default buffering reads every row before
                // finally closes the connection.
                return conexao.Query<Dispositivos>(Consulta + " ORDER BY D.DESCRICAO");
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                conexao.Close();
                conexao.Dispose();
            }
        }

        /// <summary>
        /// Dispositivo do serial informado, ou null.
        /// </summary>
        public Dispositivos Obter(string serial)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // The match is on the exact serial. If several rows share it, the first one
                // returned is taken, and no ORDER BY fixes which one that is.
                return conexao.Query<Dispositivos>(Consulta + " WHERE D.SERIAL = :serial", new { serial }).FirstOrDefault();
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally
            {
                conexao.Close();
                conexao.Dispose();
            }
        }

        /// <summary>
        /// Valores gravados por Incluir e Alterar.
        /// </summary>
        private static object Parametros(Dispositivos d)
        {
            // These property names are matched to the colon placeholders in both statements.
            // Adding a column means adding it here, to both INSERT lists and to the UPDATE SET
            // clause.
            return new
            {
                d.Dispositivo_Id, d.TipoDisp, d.Descricao, d.Serial, d.Situacao, d.RecDin, d.RecDinCel, d.RecDeb, d.RecDebCel,
                d.RecCred, d.RecCredCel, d.RecPix, d.TelaSempreLigada, d.ImpReciboCliente, d.UsuarioAutonomo_Id, d.IdPais, d.UF, d.IdMunicipio, d.Municipio,
                d.Logradouro, d.Numero, d.Bairro, d.Complemento, d.CEP, d.LAT, d.LNG, d.IdParceiro_Bil, d.IdUsuario_Bil, d.ValMinSangria, d.ValMaxSangria,
                d.IntegradorTEF, d.Tempo_Sessao, d.TamanhoBobina, d.PercentualAlertaBobina, d.SenhaTrocaBobina, d.SuporteCelular, d.SuporteEmail,
                d.LogErro, d.LogInformacao, d.LogDebug
            };
        }

        /// <summary>
        /// Um a mais que o maior DISPOSITIVO_ID, ou 1 com a tabela vazia.
        /// </summary>
        private Decimal ObterProximoId()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // With ids 4 and 9 this gives 10; on an empty table COALESCE turns the null MAX
                // into 0, giving 1.
                string comando = "SELECT COALESCE(MAX(DISPOSITIVO_ID),0) + 1 as Proximo_Id FROM RECPOS_DISPOSITIVO ";
                var retorno = conexao.Query<Sequencia>(comando);
                // The aggregate yields exactly one row, so First always has a row to read.
                return retorno.First().Proximo_Id;
            }
            catch (Exception erro)
            {
                throw new Exception(erro.Message);
            }
            finally { conexao.Close(); conexao.Dispose(); }
        }
    }
}
