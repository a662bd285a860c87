/*
 * Lists every person in PESSOA, ordered by name, on a connection opened by ObterConexao and closed
 * in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using ObroLor.Backoffice.Business.Contracts;
using ObroLor.Backoffice.Business.Entities;

namespace ObroLor.Backoffice.Data.Repository
{
    /// <summary>
    /// Pessoas (PESSOA) para a escolha da pessoa do agente.
    /// </summary>
    public class PessoaRepository : RepositorioBase, IPessoaRepository
    {
        public IEnumerable<Pessoas> Obter()
        {
            IDbConnection conexao = ObterConexao();
            try
            {
                // Dapper matches columns to members by name, so the alias decides which member of
                // Pessoas receives NOMEPESSOA: the one matching NOMERSOCIAL.
                string comando = "SELECT P.IDPESSOA, P.NOMEPESSOA AS NOMERSOCIAL FROM PESSOA P ORDER BY P.NOMEPESSOA";
                return conexao.Query<Pessoas>(comando);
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
