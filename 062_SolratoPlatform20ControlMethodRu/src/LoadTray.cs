/*
 * Holds a tray's shelf position and its two rack names, all read-only values set once by the
 * constructor and exposed through ILoadTray.
 */
namespace Solrato.Platform20.Control.MethodRun
{
    class LoadTray : ILoadTray
    {
        public int ShelfPosistion { get; private set; }
        public string Rack1Name { get; private set; }
        public string Rack2Name { get; private set; }

        public LoadTray(int shelfPosition, string rack1Name, string rack2Name)
        {
            ShelfPosistion = shelfPosition;
            Rack1Name = rack1Name;
            Rack2Name = rack2Name;
        }
    }
}
