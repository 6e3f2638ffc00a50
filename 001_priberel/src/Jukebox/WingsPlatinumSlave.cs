/*
 * Describes one remote slave unit by ID, numeric status, name and IP, and turns the status code
 * into display text.
 */
namespace priberel.Jukebox
{
    public class WingsPlatinumSlave
    {
        public long ID = -1;
        public long Status = -1;
        public string Name = "";
        public string IP = "";

        public WingsPlatinumSlave(long ID, long Status, string Name, string IP)
        {
            this.ID = ID;
            this.Status = Status;
            this.Name = Name;
            this.IP = IP;
        }
        
        public string StatusText
        {
            get
            {
                // Codes 0 to 3 map to OK, Busy, Error and Show; any other value, including the
                // default -1, gives "?".
                switch(Status)
                {
                    case 0:
                        return "OK";
                    case 1:
                        return "Busy";
                    case 2:
                        return "Error";
                    case 3:
                        return "Show";
                }
                return "?";        
            }
        }
    }
}
