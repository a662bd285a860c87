/*
 * Person reduced to its id and name, as IPessoaRepository lists it.
 */
namespace ObroLor.Backoffice.Business.Entities
{
    public class Pessoas
    {
        public decimal IdPessoa { get; set; }
        public string NomeRSocial { get; set; }
    }
}
