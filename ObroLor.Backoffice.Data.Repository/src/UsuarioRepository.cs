/*
 * Backs back-office sign-in and authorization. It loads a user by login and reads the access items
 * granted to that user for a company and module, with their view, insert, change and delete flags.
 * It also writes password changes and appends action log rows. Each method opens its own
 * connection through ObterConexao, runs one statement and closes the connection in finally, so
 * nothing is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;
using Utils.Classes;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Usuários do back-office (USUARIO), seus itens de acesso (USUARIOACESSO x ITEMACESSO) e o registro
    /// das ações sobre eles (ACAOSISTEMA).
    /// </summary>
    public class UsuarioRepository : RepositorioBase, IUsuarioRepository
    {
        public Usuario Obter(string login)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "SELECT IDUSUARIO, LOGIN, SENHA, NOMECOMPLETO, EMAIL, SITUACAO, ALTSENHAPRXLOGIN FROM USUARIO WHERE LOGIN = :login";
                // The result is buffered and only the first user kept, so null means no row whose
                // LOGIN equals the argument. The returned row carries SENHA and ALTSENHAPRXLOGIN
                // exactly as stored.
                return conexao.Query<Usuario>(comando, new { login }).FirstOrDefault();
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

        public IEnumerable<ItemAcesso> ObterDireitos(int idEmpresa, int idUsuario, string siglaModulo)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // Only items with a USUARIOACESSO row for this company and user appear, limited to
                // the module's items and ordered by SEQUENCIA. The PERMITE columns come from the
                // grant row, and the rest from ITEMACESSO.
                string comando = "SELECT I.IDITEMACESSO, I.DESCRICAO, I.SEQUENCIA, I.SITUACAO, I.IDPERMISSAOPAI, I.URL, I.EXIBEMENU, I.TIPOOBJ, I.NOMEOBJ, " +
                                 "A.PERMITEVIS, A.PERMITEINC, A.PERMITEALT, A.PERMITEEXC" +
                                    " FROM USUARIOACESSO A" +
                                    " INNER JOIN ITEMACESSO I ON A.IDITEMACESSO = I.IDITEMACESSO" +
                                    " WHERE A.IDEMPRESA = :idEmpresa AND A.IDUSUARIO = :idUsuario AND I.SIGLAMODULO = :siglaModulo" +
                                    " ORDER BY I.SEQUENCIA";
                return conexao.Query<ItemAcesso>(comando, new { idEmpresa, idUsuario, siglaModulo });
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

        public void AlterarSenha(Usuario usuario)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                string comando = "UPDATE USUARIO SET SENHA = :senha, ALTSENHAPRXLOGIN = :altSenhaPrxLogin WHERE IDUSUARIO = :idUsuario";
                // Writes usuario.Senha exactly as given, together with the next-login flag, to the
                // row with that IDUSUARIO. An unknown id updates no row and raises no error.
                conexao.Execute(comando, new { usuario.Senha, usuario.AltSenhaPrxLogin, usuario.IdUsuario });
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

        public void RegistrarAcao(int idEmpresa, int idUsuario, string host, string url, string descricao)
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // Columns not listed take their database defaults. Each call inserts one row and
                // returns nothing.
                string comando = "INSERT INTO ACAOSISTEMA (IDEMPRESA, IDUSUARIO, HOST, URL, DESCRICAO) VALUES (:idEmpresa, :idUsuario, :host, :url, :descricao)";
                conexao.Execute(comando, new { idEmpresa, idUsuario, host, url, descricao });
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
    }
}
