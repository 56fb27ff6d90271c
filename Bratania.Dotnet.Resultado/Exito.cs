/*
 * Success results: the plain one carries nothing, the generic one holds a value; both report
 * EsExito and return themselves from AsExito.
 */
namespace Bratania.Dotnet.Resultado
{
	public class Exito : Resultado
	{
		public Exito<T> Cast<T>( T valor ) => new Exito<T>( valor );
		public override Exito        AsExito()     => this;
		public override bool         EsExito       => true;
	}
	
	public class Exito<T> : Resultado<T>
	{
		public Exito( T valor ) => this.valor = valor;
		private readonly T valor;

		public T            Valor     => valor;
		public override     Exito<T>    AsExito() => this;
		public override     bool        EsExito  => true;
	}
}
