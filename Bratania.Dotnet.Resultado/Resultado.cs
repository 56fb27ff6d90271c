/*
 * Base types: TResultado answers false to both EsExito and EsFracaso, and the Resultado classes
 * add factories and As accessors that subclasses override.
 */
using System;

namespace Bratania.Dotnet.Resultado
{
	public abstract class Resultado : TResultado
	{
		/// <summary>
		/// True gives a valueless Exito and ignores mensaje; false gives a Fracaso with mensaje as
		/// its cause.
		/// </summary>
		public static Resultado Get(    bool exito
										, string mensaje
									) => ( exito == true )   ? (Resultado)new Exito()
										: new Fracaso( mensaje );

		/// <summary>
		/// Null tells the caller this result is not that kind.
		/// </summary>
		public virtual Exito  AsExito()       => null;
		public virtual Fracaso AsFracaso()      => null;
	}
	
	public abstract class Resultado<T> : TResultado
	{
		/// <summary>
		/// A null predicate always fails without testing valor; otherwise x =&gt; x &gt; 0 turns 5
		/// into Exito&lt;int&gt;(5) and -1 into a Fracaso.
		/// </summary>
		public static Resultado<T> Get(         T valor
											,   Predicate<T> exito
											,   string mensaje 
									) => ( exito == null )          ? (Resultado<T>)new Fracaso<T>( mensaje )
											: ( exito( valor ) )    ? (Resultado<T>)new Exito<T>( valor )
											: new Fracaso<T>( mensaje );

		public virtual Exito<T> AsExito() => null;
		public virtual Fracaso<T> AsFracaso() => null;
	}
	
	public abstract class TResultado
	{
		[Obsolete( "Sustituir por propiedad EsExito" )]
		public bool EsCorrecto => EsExito;
		
		[Obsolete( "Sustituir por propiedad EsFracaso" )]
		public bool EsError => EsFracaso;
		
		public virtual  bool EsExito    => false;
		public virtual  bool EsFracaso  => false;
	}
}
