/*
 * Agent type record: a numeric id, a name and a short situation code.
 */
namespace ObroLor.Backoffice.Business.Entities
{
    public class AgenteTipos
    {
        public decimal AgenteTipo_Id { get; set; }
        public string Nome { get; set; }
        public short Situacao { get; set; }
    }
}
