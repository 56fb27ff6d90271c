/*
 * Provides one shared controller whose only instance data is a catalogue of arcade machines, built
 * in code when the controller is first requested. The first read of InstanciaUnica runs the
 * private constructor, which calls ObtenerCatalogoMaquinas to create an empty CatalogoMaquinas and
 * add one Maquina per game, each with a display name, an image file name and a web address. Later
 * reads return the same controller, so every caller works with one catalogue object. Nothing in
 * this class removes or reloads entries.
 */
using QRArcade.Modelo;

namespace QRArcade.Control {
    public class Controlador {

        /// <summary>
        /// Holds the single controller; it stays null until the InstanciaUnica getter runs for the
        /// first time.
        /// </summary>
        private static Controlador instanciaUnica;

        /// <summary>
        /// Created on first access and then reused. The catalogue is therefore built only once per
        /// process.
        /// </summary>
        public static Controlador InstanciaUnica {
            get {

                // A null field means no controller exists yet, so the first read creates and
                // stores it; nothing here sets the field back to null, so later reads skip this
                // branch.
                if (instanciaUnica == null) {
                    instanciaUnica = new Controlador();
                }

                // Each call after the first returns the same stored object and does not rebuild
                // the catalogue.
                return instanciaUnica;
            }
        }

        /// <summary>
        /// Catálogo de máquinas disponibles
        /// </summary>
        public CatalogoMaquinas CatalogoMaquinas { get; }

        /// <summary>
        /// Being private, this constructor can only run from inside the class, so the
        /// InstanciaUnica getter is the only way to get a controller.
        /// </summary>
        private Controlador() {
            // The catalogue is filled here, so every reader of CatalogoMaquinas gets the same
            // instance and the same contents.
            CatalogoMaquinas = ObtenerCatalogoMaquinas();
        }

        /// <summary>
        /// Builds the fixed catalogue in code, with no download or file read. The list order,
        /// alphabetical by name, is the order AddMaquina keeps.
        /// </summary>
        private CatalogoMaquinas ObtenerCatalogoMaquinas() {

            // Starts empty; the entries below are added one by one in the order they are written.
            CatalogoMaquinas catalogoMaquinas = new CatalogoMaquinas();

            // Each entry pairs a display name, an image file name and the machine's web page. The
            // image name is passed exactly as written, including any spaces or odd spelling, so it
            // must match the asset file name.
            catalogoMaquinas.AddMaquina(new Maquina("After Burner", "after_burner_cabecera.jpg", "https://museo-arcade.example/es/maquinas/afterburner-29.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Arkanoid", "arkanoid-cabecera.jpg", "https://museo-arcade.example/es/maquinas/arkanoid-18.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Asteroids", "asteroids-cabecera.png", "https://museo-arcade.example/es/maquinas/asteroids-8.html"));
            // Image names follow no single pattern: this one puts "cabecera" first while most put
            // it last, some use hyphens and others underscores, and extensions mix .jpg and .png.
            // Each name therefore has to be copied from the real file, not built from the display
            // name.
            catalogoMaquinas.AddMaquina(new Maquina("Bomb Jack", "cabecera-bombjack.jpg", "https://museo-arcade.example/es/maquinas/bomb-jack-19.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Breakout", "breakaout-cabecera.png", "https://museo-arcade.example/es/maquinas/breakout-3.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Centipede", "centipede_cabecera.jpg", "https://museo-arcade.example/es/maquinas/centipede-30.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Commando", "cabecera-commando.jpg", "https://museo-arcade.example/es/maquinas/commando-20.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Defender", "defender-cabecera-1.jpg", "https://museo-arcade.example/es/maquinas/defender-21.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Dig Dug", "dig_dug_cabecera.jpg", "https://museo-arcade.example/es/maquinas/dig-dug-31.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Donkey Kong", "donkeykong-cabecera.png", "https://museo-arcade.example/es/maquinas/donkey-kong-33.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Final Fight", "finalfight-cabecera.jpg", "https://museo-arcade.example/es/maquinas/final-fight-22.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Galaga", "galaga-cabecera.jpg", "https://museo-arcade.example/es/maquinas/galaga-23.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Galaxian", "galaxian-cabecera.png", "https://museo-arcade.example/es/maquinas/galaxian-10.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Golden Axe", "golden_axe_cabecera.jpg", "https://museo-arcade.example/es/maquinas/golden-axe-32.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Gorf", "gorf-cabecera.jpg", "https://museo-arcade.example/es/maquinas/gorf-24.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Gun Fight", "gunfight-cabecera.jpg", "https://museo-arcade.example/es/maquinas/gun-fight-11.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Gyruss", "gyruss-cabecera.jpg", "https://museo-arcade.example/es/maquinas/gyruss-25.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Mercs", "mercs_cabecera.jpg", "https://museo-arcade.example/es/maquinas/mercs-9.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Missile Command", "missile-command-cabecera.jpg", "https://museo-arcade.example/es/maquinas/missile-command-26.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Moon Cresta", "moon-cresta-cabecera.png", "https://museo-arcade.example/es/maquinas/moon-cresta-12.html"));
            catalogoMaquinas.AddMaquina(new Maquina("NBA Jam", "nba_jam_cabecera.jpg", "https://museo-arcade.example/es/maquinas/nba-jam-34.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Omega Race", "omega-race-cabecera.jpg", "https://museo-arcade.example/es/maquinas/omega-race-27.html"));
            // The display name and the image name can differ in words, as here with
            // wolf_cabecera.jpg, so an image cannot be found from the game's name alone.
            catalogoMaquinas.AddMaquina(new Maquina("Operation Wolf", "wolf_cabecera.jpg", "https://museo-arcade.example/es/maquinas/operation-wolf-35.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Pac Man", "pac-man-cabecera.jpg", "https://museo-arcade.example/es/maquinas/pac-man-41.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Phoenix", "phoenix-cabecera.jpg", "https://museo-arcade.example/es/maquinas/phoenix-13.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Popeye", "popeye-cabecera.jpg", "https://museo-arcade.example/es/maquinas/popeye-14.html"));
            // The asterisk stays in the display name only; the image and page names write it as
            // "qbert", so the display string is not used to form either one.
            catalogoMaquinas.AddMaquina(new Maquina("Q*bert", "qbert-cabecera.jpg", "https://museo-arcade.example/es/maquinas/qbert-28.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Robocop", "robocop_cabecera.jpg", "https://museo-arcade.example/es/maquinas/robocop-38.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Scramble", "scramble-cabecera.jpg", "https://museo-arcade.example/es/maquinas/scramble-15.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Sea Wolf", "seawolf-cabecera.png", "https://museo-arcade.example/es/maquinas/sea-wolf-17.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Space Encounters", "space-encounters-cabecera.png", "https://museo-arcade.example/es/maquinas/space-encounters-36.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Space Invaders", "space_invaders_cabecera.jpg", "https://museo-arcade.example/es/maquinas/space-invaders-16.html"));
            catalogoMaquinas.AddMaquina(new Maquina("Super Off Road", "off_road_cabecera.jpg", "https://museo-arcade.example/es/maquinas/super-off-road-42.html"));
            // This image name contains a space and is used as given.
            catalogoMaquinas.AddMaquina(new Maquina("Tetris", "tetris cabecera.jpg", "https://museo-arcade.example/es/maquinas/tetris-37.html"));
            // This is the last entry, so it is the last one passed to AddMaquina.
            catalogoMaquinas.AddMaquina(new Maquina("Tron", "tron_cabecera.jpg", "https://museo-arcade.example/es/maquinas/tron-39.html"));

            // The constructor stores this object in the get-only CatalogoMaquinas property, so the
            // reference cannot be swapped after construction; its contents are whatever AddMaquina
            // has kept.
            return catalogoMaquinas;
        }
    }
}
