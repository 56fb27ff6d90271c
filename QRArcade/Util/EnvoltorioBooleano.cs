/*
 * Runs an optional action, skipping it when null, and then always returns true.
 */
using System;

namespace QRArcade.Util
{
  public static class EnvoltorioBooleano
  {
    public static bool Envolver(Action a)
    {
      a?.Invoke();
      return true;
    }
  } 
}
