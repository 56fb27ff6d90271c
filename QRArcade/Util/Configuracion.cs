/*
 * Holds app-wide static settings: the user's documents folder, and whether reading starts
 * automatically, which is off until set.
 */
namespace QRArcade.Util
{
  public class Configuracion
  {
    public static string DirectorioPersonal { get; }
    public static bool LecturaAutomatica { get; set; }

    static Configuracion()
    {
			DirectorioPersonal = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
      LecturaAutomatica = false;
		}
  }
}
