using System.Collections;
using System.Collections.Specialized;
using priberel.Helper;

namespace priberel.Properties {
    
    /// <summary>
    /// Live video channels are kept as LiveVideoSettings or DVBSettings objects while the program
    /// runs (null = channel not created) and stored through their text form in
    /// LiveVideoChannelList, so the settings file holds plain strings only.
    /// </summary>
    public sealed partial class Settings {
        
        public const int LiveVideoChannelCount = 4;
        
        private ArrayList liveVideoChannels;
        
        public Settings() {
            this.SettingsSaving += new System.Configuration.SettingsSavingEventHandler(this.OnSettingsSaving);
        }
        
        public ArrayList LiveVideoChannels {
            get {
                if (liveVideoChannels == null) {
                    liveVideoChannels = new ArrayList();
                    StringCollection stored = this.LiveVideoChannelList;
                    
                    for (int i = 0; i < LiveVideoChannelCount; i++) {
                        string text = (stored != null && i < stored.Count) ? stored[i] : "";
                        
                        if (text.StartsWith("DVB|")) {
                            liveVideoChannels.Add(DVBSettings.FromString(text));
                        }
                        else if (text.StartsWith("DirectShow|")) {
                            liveVideoChannels.Add(LiveVideoSettings.FromString(text));
                        }
                        else {
                            liveVideoChannels.Add(null);
                        }
                    }
                }
                return liveVideoChannels;
            }
        }
        
        private void OnSettingsSaving(object sender, System.ComponentModel.CancelEventArgs e) {
            // Each value is set once more, so values still at their default are written with
            // that value (Mono's settings provider writes untouched values as empty).
            foreach (System.Configuration.SettingsProperty property in this.Properties) {
                this[property.Name] = this[property.Name];
            }
            
            if (liveVideoChannels != null) {
                StringCollection stored = new StringCollection();
                foreach (object channel in liveVideoChannels) {
                    stored.Add(channel == null ? "" : channel.ToString());
                }
                this.LiveVideoChannelList = stored;
            }
        }
    }
}
