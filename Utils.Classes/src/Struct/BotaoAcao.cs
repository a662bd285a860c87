using System;

namespace Utils.Struct
{
    /// <summary>
    /// Botão de ação específica liberado ao usuário; serializável porque a página o guarda no
    /// ViewState.
    /// </summary>
    [Serializable]
    public struct BotaoAcao
    {
        public string nomeBotao;
    }
}
