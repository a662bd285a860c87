using System.Linq;

namespace Utils.Classes
{
    public static class Validacoes
    {
        /// <summary>
        /// CPF válido: 11 dígitos (pontuação ignorada), não todos iguais, e os dois dígitos verificadores conferem.
        /// </summary>
        public static bool ValidarCPF(string cpf)
        {
            return ValidarDigitos(cpf, 11, new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        /// <summary>
        /// CNPJ válido: 14 dígitos (pontuação ignorada), não todos iguais, e os dois dígitos verificadores conferem.
        /// </summary>
        public static bool ValidarCnpj(string cnpj)
        {
            return ValidarDigitos(cnpj, 14, new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        private static bool ValidarDigitos(string valor, int tamanho, int[] pesos1, int[] pesos2)
        {
            var digitos = new string((valor ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digitos.Length != tamanho || digitos.Distinct().Count() == 1)
                return false;

            return digitos[tamanho - 2] - '0' == Digito(digitos, pesos1) && digitos[tamanho - 1] - '0' == Digito(digitos, pesos2);
        }

        private static int Digito(string digitos, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < pesos.Length; i++)
                soma += (digitos[i] - '0') * pesos[i];
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
