/*
 * Each test starts a Telefono, types commands into it and checks the text the phone in the
 * terminal prints. The commands are the ones Plataforma.Orden reads: tocar, elegir, si, no,
 * escribir, enlace, camara and dormir. The expected strings follow the formats Pantalla and
 * Dibujar print: "== Page ==" headers, "StyleId: value" lines, numbered list rows and "alerta:"
 * lines. EnOrden and Posicion are given several of these strings in the order the screens produce
 * them.
 */
using Xunit;
using static QRArcade.Tests.Telefono;

namespace QRArcade.Tests
{
    /// <summary>
    /// What the app does, typed as a person types it into the README's start.
    /// </summary>
    public class AppTests
    {
        const string Tron = "VistaNavegador: https://museo-arcade.example/es/maquinas/tron-39.html";

        [Fact]
        public void Inicio_MuestraLogoYBotonesConSusAssets()
        {
            using var telefono = new Telefono();
            // With no commands typed, the output holds only what startup prints before the input
            // ends.
            string salida = telefono.Salir();

            // The popup lines come from the popup stub's PushAsync and PopAsync. An ImageButton
            // prints its StyleId and the asset path relative to the Assets folder.
            EnOrden(salida, "[popup abierto: PopupCarga]", "[popup cerrado: PopupCarga]", "== MainPage ==",
                "LogoMuseoArcade: Logos/Logo Museo Arcade - Letras Negras.png",
                "VerCatalogoImagen: Iconos/arcade2.png",
                "EscanearCodigoQRImagen: Iconos/QR_icon.png",
                "LeerAutomaticamente: Iconos/oyente-bn.png",
                "Button: Generar código QR");
            // MainPage.xaml hides the web catalogue and the text twins of the image buttons.
            Assert.DoesNotContain("VerCatalogoWeb", salida);
            // Visibles skips an invisible view together with all its children, so hidden views and
            // their labels never reach the output.
            Assert.DoesNotContain("Catálogo Arcade", salida);
        }

        [Fact]
        public void Catalogo_ListaLas35MaquinasYAbreLaElegidaAlConfirmar()
        {
            using var telefono = new Telefono();
            // Rows are numbered from 0, so "elegir 3" is the fourth row, Bomb Jack. "no" answers
            // the newest alert with false, and "si" answers it with true.
            string salida = telefono.Escribir("tocar VerCatalogoImagen", "elegir 3", "no", "elegir 3", "si").Salir();

            // Dibujar prints each visible view of a ViewCell with the prefix "  n. ", where n is
            // the row index.
            EnOrden(salida, "== PopupCatalogoMaquinas ==", "  0. Image: Maquinas/after_burner_cabecera.jpg",
                "  33. Image: Maquinas/tetris cabecera.jpg", "  34. Image: Maquinas/tron_cabecera.jpg",
                "alerta: Máquina: Ha seleccionado Bomb Jack. ¿Cargar la ficha de la máquina seleccionada? [Sí] [No]",
                // "no" leaves the catalogue as it was
                "== PopupCatalogoMaquinas ==", "  34. Image: Maquinas/tron_cabecera.jpg", "== PopupCatalogoMaquinas ==",
                "alerta: Máquina: Ha seleccionado Bomb Jack.",
                "[popup abierto: PopupNavegadorWeb]",
                "VistaNavegador: https://museo-arcade.example/es/maquinas/bomb-jack-19.html");
            // Rows 0 to 34 are 35 machines, so no row 35 may appear.
            Assert.DoesNotContain("  35. ", salida);
            // Split gives one more part than there are matches, so this checks that exactly one
            // web popup opened: the first answer, "no", opened nothing.
            Assert.Equal(1, salida.Split("[popup abierto: PopupNavegadorWeb]").Length - 1);
        }

        [Fact]
        public void Escanear_AbreLaDireccionLeidaYNadaSinCodigo()
        {
            using var telefono = new Telefono();
            // "camara" puts the encoded QR code in front of the stub camera. Scan takes the code
            // and clears it, so the second scan finds nothing and gets null.
            string salida = telefono.Escribir("camara museo-arcade.example/es/maquinas/galaga-23.html",
                "tocar EscanearCodigoQRImagen", "tocar Atras", "tocar EscanearCodigoQRImagen").Salir();

            int cerrado = Posicion(salida, "[popup abierto: PopupNavegadorWeb]",
                "VistaNavegador: https://museo-arcade.example/es/maquinas/galaga-23.html", "[popup cerrado: PopupNavegadorWeb]");
            Assert.True(cerrado > 0, salida);
            // After the browser closes, the second scan must open no popup.
            Assert.DoesNotContain("[popup abierto", salida.Substring(cerrado));
        }

        [Fact]
        public void GenerarQR_MuestraElCodigoDeLaUriEscritaYLoReemplaza()
        {
            using var telefono = new Telefono();
            string salida = telefono.Escribir("tocar Generar código QR",
                "escribir UriDestino museo-arcade.example/es/maquinas/tron-39.html", "tocar GenerarQR",
                "escribir UriDestino museo-arcade.example/es/maquinas/galaga-23.html", "tocar GenerarQR").Salir();

            // "(100x100)" is WidthRequest x HeightRequest. Each module prints as two characters,
            // so the eight spaces are the four-module quiet zone ZXing adds. The seven "██" after
            // them are the top row of a finder pattern.
            EnOrden(salida, "ZXingBarcodeImageView: museo-arcade.example/es/maquinas/tron-39.html (100x100)\n",
                "        ██████████████", "ZXingBarcodeImageView: museo-arcade.example/es/maquinas/galaga-23.html (100x100)");
            string ultima = salida.Substring(salida.LastIndexOf("== PopupGenerarQR =="));
            // In the last PopupGenerarQR screen the split gives two parts, so one barcode view
            // remains: the second URI replaced the first instead of adding a view.
            Assert.Equal(2, ultima.Split("ZXingBarcodeImageView").Length);
            Assert.DoesNotContain("https://www.google.es/", salida);
        }

        [Fact]
        public void LecturaAutomatica_CambiaElIconoAlTocar()
        {
            using var telefono = new Telefono();
            string salida = telefono.Escribir("tocar LeerAutomaticamente", "tocar LeerAutomaticamente").Salir();

            // Each tap toggles the icon, so two taps bring back the first one.
            EnOrden(salida, "LeerAutomaticamente: Iconos/oyente-bn.png", "LeerAutomaticamente: Iconos/oyente-color.png",
                "LeerAutomaticamente: Iconos/oyente-bn.png");
        }

        [Fact]
        public void Leer_DiceElTextoDelServidorSePuedeParaYTerminaSolo()
        {
            using var telefono = new Telefono();
            // The first tap starts reading, the second stops it, and the third starts it again and
            // leaves it to finish on its own.
            string salida = telefono.Escribir("tocar VerCatalogoImagen", "elegir 34", "si", "tocar LeerCancelar", "tocar LeerCancelar", "tocar LeerCancelar")
                .Esperar("voz: Tron", "voz: Tron", "LeerCancelar: Para", "LeerCancelar: Leer").Salir();

            // The TextToSpeech stub prints "voz: " and waits 150 ms a word, so unstopped speech
            // ends by itself and the button label returns to Leer.
            EnOrden(salida, "LeerCancelar: Leer", Tron,
                "voz: Tron es una máquina de Bally Midway de 1982", "LeerCancelar: Para",
                // the second tap stops it at once
                "LeerCancelar: Leer", "voz: Tron", "LeerCancelar: Para",
                // left alone, the speech ends
                "LeerCancelar: Leer");
        }

        [Fact]
        public void Leer_AvisaDelErrorDeRedYDeLaPaginaQueNoEsUnaMaquina()
        {
            using var telefono = new Telefono();
            // "si" closes the error alert. MostrarError passes "Aceptar" as the cancel text, and
            // since Accept is null the alert prints only "[Aceptar]".
            string salida = telefono.Escribir("tocar VerCatalogoImagen", "elegir 2", "si", "tocar LeerCancelar", "si",
                "enlace https://museo-arcade.example/es/contacto.html", "tocar LeerCancelar").Salir();

            EnOrden(salida, "VistaNavegador: https://museo-arcade.example/es/maquinas/asteroids-8.html",
                "alerta: Error: Error de red: 404 NotFound [Aceptar]",
                "VistaNavegador: https://museo-arcade.example/es/contacto.html",
                "alerta: Error: Dirección URL no encontrada o no es una máquina. [Aceptar]");
            // Neither failure may reach the speech stub.
            Assert.DoesNotContain("voz:", salida);
        }

        [Fact]
        public void LecturaAutomatica_LeeLaMaquinaAlCargarYDormirLaPara()
        {
            using var telefono = new Telefono();
            // "dormir" calls SendSleep on the app while the automatic reading is speaking.
            string salida = telefono.Escribir("tocar LeerAutomaticamente", "tocar VerCatalogoImagen", "elegir 34", "si", "dormir").Salir();

            EnOrden(salida, "[popup abierto: PopupNavegadorWeb]", "voz: Tron", "LeerCancelar: Para", Tron,
                "== PopupNavegadorWeb ==", "LeerCancelar: Leer");
        }

        [Fact]
        public void Navegador_AtrasVuelveEnElHistorialYCierraSinHistorial()
        {
            using var telefono = new Telefono();
            // The first "Atras" goes back in the web view's history to Tron. The second has no
            // page left to return to and closes the popup.
            string salida = telefono.Escribir("tocar VerCatalogoImagen", "elegir 34", "si", "tocar LeerCancelar",
                "enlace https://museo-arcade.example/es/contacto.html", "tocar Atras", "tocar Atras").Salir();

            EnOrden(salida, Tron, "LeerCancelar: Para",
                // a new navigation stops the reading
                "LeerCancelar: Leer", "VistaNavegador: https://museo-arcade.example/es/contacto.html",
                Tron, "[popup cerrado: PopupNavegadorWeb]", "== PopupCatalogoMaquinas ==");
            Assert.DoesNotContain("CargandoLabel", salida);
        }
    }
}
