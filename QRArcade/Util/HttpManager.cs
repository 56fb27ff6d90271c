using Bratania.Dotnet.Resultado;
using System;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace QRArcade.Util
{

    /// <summary>
    /// Gestione delle petizioni http
    /// </summary>
    public static class HttpManager
    {
        // One client for every download, so its connections are reused instead of piling up.
        private static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// <para>
        /// Realiza una petición HTTP GET a la dirección indicada intentado leer la 
        /// respuesta como un conjunto de bytes. Cualquier error es controlado, Exito en caso
        /// de éxito, Fracaso en otro caso.</para> 
        /// </summary>
        /// <param name="urlRecurso"></param>
        /// <returns>TResultado</returns>
        public static async Task<Resultado<byte[]>> DescargarResultadoInternamente(string urlRecurso) {
            HttpResponseMessage respuesta;

            try {
                // Exceptions from the request itself become a Fracaso carrying only the message,
                // so callers never see an exception from this method.
                respuesta = await http.GetAsync(urlRecurso);
            } catch (Exception ex) {
                return new Fracaso<byte[]>(ex.Message);
            }

            // Non-success statuses never reach the body read. The cause becomes the numeric code
            // plus the enum name, for example 404 gives "404 NotFound".
            if (respuesta.IsSuccessStatusCode) {
                try {
                    return new Exito<byte[]>(await respuesta.Content.ReadAsByteArrayAsync());
                } catch (Exception ex) {
                    // Unlike the request failure above, this cause keeps the full exception text,
                    // including the stack trace.
                    return new Fracaso<byte[]>(ex.ToString());
                }
            } else {
                return new Fracaso<byte[]>(((int)respuesta.StatusCode).ToString() + " " + respuesta.StatusCode.ToString());
            }
        }

        /// <summary>
        /// Obtiene un recurso como texto codificado en UTF-8
        /// </summary>
        /// <param name="urlRecurso"></param>
        /// <returns></returns>
        [Obsolete("Sustituir por DescargarTexto(string)")]
        public static async Task<Resultado<string>> DescargarRecursoUtf8(string urlRecurso) {

            Resultado<byte[]> resultado = await DescargarResultadoInternamente(urlRecurso);

            if (resultado.EsExito) {

                // CONVERTIR UTF-8 A UTF-16 unicode 
                byte[] aux = resultado.AsExito().Valor;
                // Bytes are always treated as UTF-8 whatever the server declares.
                byte[] utf16 = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, aux);
                return new Exito<string>(Encoding.Unicode.GetString(utf16));
            } else {
                return new Fracaso<string>(resultado.AsFracaso().Causa);
            }
        }


        /// <summary>
        /// Obtiene un recurso como texto codificado en windows-1252
        /// </summary>
        /// <param name="urlRecurso"></param>
        /// <returns></returns>
        [Obsolete("Sustituir por DescargarTexto(string)")]
        public static async Task<Resultado<string>> DescargarRecursoWindows1252(string urlRecurso) {

            Resultado<byte[]> resultado = await DescargarResultadoInternamente(urlRecurso);

            if (resultado.EsExito) {

                // CONVERTIR WINDOWS-1252 A UTF-16 unicode 
                byte[] aux = resultado.AsExito().Valor;
                // Code page 1252 is requested by number. Every byte is decoded as one character.
                byte[] utf16 = Encoding.Convert(Encoding.GetEncoding(1252), Encoding.Unicode, aux);
                return new Exito<string>(Encoding.Unicode.GetString(utf16));
            } else {
                return new Fracaso<string>(resultado.AsFracaso().Causa);
            }
        }


        /// <summary>
        /// Downloads the resource and decodes it with the encoding found by DetectarCodificacion. A
        /// download failure passes its cause through unchanged.
        /// </summary>
        public static async Task<Resultado<string>> DescargarTexto(string urlRecurso) {

            Resultado<byte[]> resultado = await DescargarResultadoInternamente(urlRecurso);

            if (resultado.EsExito) {

                // CONVERTIR LA CODIFICACIÓN DETECTADA A UTF-16 unicode 
                byte[] aux = resultado.AsExito().Valor;
                Encoding codificación = DetectarCodificacion(aux);

                // Converting to UTF-16 and then decoding as Unicode gives the same text as
                // decoding directly with the detected encoding.
                byte[] utf16 = Encoding.Convert(codificación, Encoding.Unicode, aux);
                return new Exito<string>(Encoding.Unicode.GetString(utf16));
            } else {
                return new Fracaso<string>(resultado.AsFracaso().Causa);
            }
        }

        /// <summary>
        /// Returns the encoding a StreamReader settles on for these bytes. A byte order mark
        /// selects UTF-8, UTF-16 or UTF-32. Without one, the reader keeps Encoding.Default.
        /// </summary>
        public static Encoding DetectarCodificacion(byte[] bytes) {

            // es la única forma que he encontrado de detectar la codificación con esta librería
            using (var reader = new System.IO.StreamReader(new System.IO.MemoryStream(bytes), Encoding.Default, true)) {
                // The reader only fixes CurrentEncoding once it has read data, so the whole stream
                // is drained first. An empty array reads nothing and returns the starting
                // encoding.
                while (reader.Peek() > -1) {
                    reader.Read();
                }
                return reader.CurrentEncoding;
            }
        }

        [Obsolete("Quitar")]
        public static string LimpiarHTMLBasico(string texto) {
            // In Singleline mode the greedy .+ matches from the first <p> to the last </p> as one
            // match. Any tags between paragraphs therefore stay in the result.
            string patron = "<p>(?<texto>.+)</p>";
            RegexOptions opciones = RegexOptions.Singleline;

            MatchCollection lstCoincidencias = Regex.Matches(texto, patron, opciones);

            // Text with no <p>…</p> block is returned unchanged.
            if (lstCoincidencias.Count == 0) {
                return texto;
            }

            StringBuilder mensaje = new StringBuilder();

            foreach (Match coincidencia in lstCoincidencias) {

                mensaje.Append(coincidencia.Groups["texto"].Value);
            }

            return mensaje.ToString();
        }
    }

}
