using System;
using System.ComponentModel;

namespace ObroLor.Backoffice.Core.Extension
{
    public static class EnumExtension
    {
        /// <summary>
        /// Texto do atributo [Description] do valor; sem o atributo, o nome do valor.
        /// </summary>
        public static string GetDescription(this Enum valor)
        {
            var campo = valor.GetType().GetField(valor.ToString());
            if (campo == null) return valor.ToString();
            var atributo = (DescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(DescriptionAttribute));
            return atributo == null ? valor.ToString() : atributo.Description;
        }
    }
}
