// Stand-in for the package Microsoft.AspNet.WebFormsDependencyInjection.Unity: instead of a
// WebObjectActivator, the C# compiler of the web site (Web.config, system.web/compilation/compilers)
// makes each generated page class pass services resolved from UnityAdapter.Container to its base
// class constructor.
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Web.Compilation;

namespace Microsoft.AspNet.WebFormsDependencyInjection.Unity
{
    public class UnityCodeProvider : Microsoft.CSharp.CSharpCodeProvider
    {
        public override void GenerateCodeFromCompileUnit(CodeCompileUnit compileUnit, TextWriter writer, CodeGeneratorOptions options)
        {
            foreach (CodeTypeDeclaration classe in compileUnit.Namespaces.Cast<CodeNamespace>().SelectMany(n => n.Types.Cast<CodeTypeDeclaration>()))
            {
                var tipoBase = classe.BaseTypes.Count > 0 ? BuildManager.GetType(classe.BaseTypes[0].BaseType, false) : null;
                if (tipoBase == null || tipoBase.GetConstructor(System.Type.EmptyTypes) != null)
                    continue;

                // (T)UnityAdapter.Container.Resolve(typeof(T), null) for each parameter T.
                var container = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(typeof(UnityAdapter)), nameof(UnityAdapter.Container));
                foreach (CodeConstructor construtor in classe.Members.OfType<CodeConstructor>())
                    foreach (var parametro in tipoBase.GetConstructors()[0].GetParameters())
                        construtor.BaseConstructorArgs.Add(new CodeCastExpression(parametro.ParameterType, new CodeMethodInvokeExpression(container, "Resolve",
                            new CodeTypeOfExpression(parametro.ParameterType), new CodePrimitiveExpression(null))));
            }

            base.GenerateCodeFromCompileUnit(compileUnit, writer, options);
        }
    }
}
