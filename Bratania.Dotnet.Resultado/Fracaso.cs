/*
 * Failure results with a cause text; both forms report EsFracaso, return themselves from AsFracaso
 * and share one default cause.
 */
using System;

namespace Bratania.Dotnet.Resultado
{
	internal static class NSGlobal
	{
		internal static readonly    string  FracasoCausaDesconocida = "Causa desconocida";
	}
	
	public class Fracaso : Resultado
	{
		/// <summary>
		/// A null, empty or blank cause such as "  " becomes the default text, so Causa is never
		/// null or blank.
		/// </summary>
		public Fracaso( string causa ) => this.causa = ( String.IsNullOrWhiteSpace( causa ) ) ? NSGlobal.FracasoCausaDesconocida : causa;
		private readonly string causa;

		public  string      Causa                   => this.causa;
		public  override bool        EsFracaso      => true;
		/// <summary>
		/// Passes the already-normalised cause on, so the typed failure keeps the same text.
		/// </summary>
		public  Fracaso<T>  Cast<T>()               => new Fracaso<T>( causa );
		public  override Fracaso     AsFracaso()    => this;
	}
	
	public class Fracaso<T> : Resultado<T>
	{
		public Fracaso( string causa ) => this.causa = ( String.IsNullOrWhiteSpace( causa ) ) ? NSGlobal.FracasoCausaDesconocida : causa;
		private readonly string causa;

		public  string      Causa       => this.causa;
		public  override bool        EsFracaso   => true;
		public  override Fracaso<T>  AsFracaso() => this;
	}
}
