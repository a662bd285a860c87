namespace Utils.Classes
{
    public enum AcoesPagina
    {
        Nenhuma = 0,
        Pesquisar = 1,
        Incluir = 2,
        Alterar = 3,
        Excluir = 4,
        Visualizar = 5
    }

    public enum LikePattern
    {
        StartWith = 0,
        EndWith = 1,
        Both = 2,
        None = 3
    }

    /// <summary>
    /// The string is passed by ref so a handler can append to or replace the caller's command.
    /// </summary>
    public delegate void RegisterScript(ref string comandoExtra);
}
