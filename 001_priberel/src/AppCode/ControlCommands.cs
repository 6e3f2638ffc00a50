namespace priberel.AppCode
{
    /// <summary>
    /// Code bytes of the commands the viewer carries out itself. The first group is the first
    /// code byte of the built-in device's commands (same codes as the device catalogue where it
    /// names them); the groups after it are second code bytes or the first code byte of other
    /// internal devices, so their values only need to differ within their own group.
    /// </summary>
    public static class ControlCommands
    {
        // Built-in device, first code byte
        public const byte CONTROL_WAKE_ON_LAN = 149;
        public const byte CONTROL_GET_CONNECTION_STATE = 150;
        public const byte CONTROL_SET_OBJECT = 151;
        public const byte CONTROL_PAGE = 152;
        public const byte CONTROL_QUIT = 153;
        public const byte CONTROL_GET_WIRELESS_STRENGTH = 160;
        public const byte CONTROL_SET_LED_STATE = 161;
        public const byte CONTROL_NOTIFY = 162;
        public const byte CONNECTION_CONNECT_ALL = 163;
        public const byte CONNECTION_DISCONNECT_ALL = 164;
        public const byte CONNECTION_RECONNECT_ALL = 165;
        public const byte CONTROL_GET_MEMORY = 166;
        public const byte CONTROL_GET_MACADDRESS = 167;
        public const byte CONTROL_GET_WLAN_ADAPTER_STATUS = 168;
        public const byte CONTROL_GET_WATCHDOG_IP = 169;
        public const byte CONTROL_GET_BATTERY_STATE = 170;
        public const byte CONTROL_SET_VOLUME = 172;
        public const byte CONTROL_GET_SERVER_STATUS = 173;
        public const byte CONTROL_GET_LOCAL_IP = 174;
        public const byte CONTROL_GET_SERVER_IP = 175;
        public const byte CONTROL_GET_SERVER_NAME = 176;
        public const byte CONTROL_SET_ORIENTATION = 177;
        public const byte CONTROL_SET_FULLSCREEN = 178;
        public const byte CONTROL_POWER_OFF = 179;
        public const byte CONTROL_LOGOFF = 180;
        public const byte CONTROL_REBIND_ADAPTER = 181;
        public const byte CONTROL_SET_DISPLAY_ON_OFF = 182;
        public const byte CONTROL_LOAD_PROFILE = 183;
        public const byte CONTROL_GET_PROFILE = 184;
        public const byte CONTROL_GET_MULTICAST_ADDRESS = 186;
        public const byte CONTROL_GET_MULTICAST_STATUS = 187;
        public const byte CONTROL_FADER_INCREMENT = 188;
        public const byte CONTROL_FADER_DECREMENT = 189;
        public const byte CONTROL_WAIT = 190;
        public const byte CONTROL_AUDIO = 191;
        public const byte CONTROL_RESTART = 192;
        public const byte CONTROL_RESET = 193;
        public const byte CONTROL_GET_DATETIME = 194;
        public const byte CONTROL_RUN_EXE_FILE = 195;
        public const byte CONTROL_TIMER_ENABLE = 196;
        public const byte CONTROL_TIMER_DISABLE = 197;
        public const byte CONTROL_MESSAGEBOX = 198;
        public const byte CONTROL_BUTTON_EXECUTE = 199;
        public const byte CONTROL_RUN_WEB_FILE = 200;
        public const byte CONTROL_OBJECT_ENABLE = 201;
        public const byte CONTROL_OBJECT_DISABLE = 202;
        public const byte CONTROL_VARIABLE = 203;
        public const byte CONTROL_GET_MULTICAST_DEVICES = 210;
        public const byte CONTROL_GET_SYSTEM_VARIABLE = 211;
        public const byte CONTROL_GET_OBJECT_VALUE = 212;
        public const byte CONTROL_LOAD_LAST_PAGE = 213;
        public const byte CONTROL_OBJECT_VISIBLE = 214;
        public const byte CONTROL_OBJECT_INVISIBLE = 215;
        public const byte CONTROL_CONNECT_CONTROLSERVER = 216;
        public const byte CONTROL_DISCONNECT_CONTROLSERVER = 217;
        public const byte CONNECTION_CONNECT = 218;
        public const byte CONNECTION_DISCONNECT = 219;
        public const byte CONNECTION_RECONNECT = 220;
        public const byte CONTROL_CLEAR_DRAW = 221;
        public const byte CONTROL_GET_LASTRECEIVED = 222;
        public const byte CONTROL_GET_LOCAL_MAC = 223;
        public const byte CONTROL_SET_URL = 224;
        public const byte CONTROL_URL_FORWARD = 225;
        public const byte CONTROL_URL_BACK = 226;
        public const byte CONTROL_URL_STOP = 227;
        public const byte CONTROL_URL_REFRESH = 228;
        public const byte CONTROL_URL_ZOOM_TO = 229;
        public const byte CONTROL_URL_ZOOM_BY = 230;
        public const byte CONTROL_URL_ZOOM_BY_NEG = 231;
        public const byte CONTROL_CALENDAR_ENABLE = 232;
        public const byte CONTROL_CALENDAR_DISABLE = 233;
        public const byte CONTROL_GET_CALENDAR_ENABLED = 234;
        public const byte CONTROL_PLAYLIST_PLAY = 235;
        public const byte CONTROL_PLAYLIST_STOP = 236;
        public const byte CONTROL_GET_PLAYLIST_STATUS = 237;
        public const byte CONTROL_GET_PLAYLIST_NAME = 238;
        public const byte CONTROL_CALENDAR_DELETE_APPOINTMENT = 239;
        public const byte CONTROL_TIMELINE_PLAY = 240;
        public const byte CONTROL_PLAYLIST_RESTART = 241;
        public const byte CONTROL_PLAYLIST_NEXT = 242;
        public const byte CONTROL_PLAYLIST_PREVIOUS = 243;
        public const byte CONTROL_CALENDAR_STOP_APPOINTMENT = 244;
        public const byte TEXTFIELD_SAVE = 245;
        public const byte APPOINTMENT_GET_NAME = 246;
        public const byte APPOINTMENT_GET_START = 247;
        public const byte APPOINTMENT_GET_END = 248;
        public const byte CALENDAR_REACTIVATE = 249;
        public const byte GET_CHART_12H_MIN = 250;
        public const byte GET_CHART_12H_MAX = 251;
        public const byte DIGITAL_SIGNAGE = 255;

        // Second code byte of CONTROL_SET_OBJECT
        public const byte SET_OBJECT_POS = 0;
        public const byte SET_OBJECT_SIZE = 1;
        public const byte SET_OBJECT_TEXT_PURE = 2;
        public const byte SET_OBJECT_TEXT = 3;
        public const byte SET_OBJECT_STATUS = 4;
        public const byte SET_OBJECT_VALUE_0_100 = 5;
        public const byte SET_OBJECT_VALUE_0_32767 = 6;
        public const byte SET_OBJECT_INDICATOR_STATUS = 7;

        // Second code byte of CONTROL_VARIABLE
        public const byte VARIABLE_ASSIGN = 0;
        public const byte VARIABLE_SAVE = 1;
        public const byte VARIABLE_SAVE_ALL = 2;
        public const byte VARIABLE_LOAD = 3;
        public const byte VARIABLE_LOAD_ALL = 4;

        // Second code byte of DIGITAL_SIGNAGE
        public const byte GET_CHART_24H_MIN = 0;
        public const byte GET_CHART_24H_MAX = 1;
        public const byte GET_CHART_WEEK_MIN = 2;
        public const byte GET_CHART_WEEK_MAX = 3;
        public const byte DIGITAL_SIGNAGE_ADMIN = 4;
        public const byte SET_IMAGE = 5;
        public const byte SET_TEXT = 6;
        public const byte SET_VIDEO = 7;
        public const byte VIDEO_PLAY = 8;
        public const byte VIDEO_PAUSE = 9;
        public const byte VIDEO_STOP = 10;
        public const byte SET_IMAGE_FOLDER = 11;
        public const byte SET_SANDBOARD_MODE = 13;
        public const byte GET_SANDBOARD_MODE = 14;
        public const byte DS_ADMIN_ONLY = 15;
        public const byte NEXT_VIDEO = 16;
        public const byte PREVIOUS_VIDEO = 17;
        public const byte SET_PLAYLIST = 18;
        public const byte DS_DISABLE_CALENDAR = 19;
        public const byte DS_ENABLE_CALENDAR = 20;
        public const byte SET_PDF = 21;
        public const byte VOLUME_DECREASE = 23;
        public const byte VOLUME_INCREASE = 24;
        public const byte SET_LIVE_VIDEO = 25;
        public const byte SET_SWF = 26;
        public const byte GET_CONNECTION_STATE = 27;
        public const byte CONTROL_REMOTE_SHUTDOWN = 28;
        public const byte BRING_TO_FRONT = 29;
        public const byte SET_PPT = 30;
        public const byte SET_MEDIA_FOLDER = 31;
        public const byte RNG_GET_NUMBER = 32;
        public const byte DS_MINIMIZE_ALL_BUT_ADMIN = 33;
        public const byte SET_FILE = 34;
        public const byte SET_EXE = 35;
        public const byte WAKEUP_TIMER = 36;
        public const byte DS_PRINT_SCREEN = 37;
        public const byte DS_SAVE_SCREEN = 38;
        public const byte GET_MINUTES_TILL_NEXT_APPOINTMENT = 39;

        // Logic device, first code byte
        public const byte MATHEMATICAL_OPERATION = 0x00;
        public const byte IF_CLAUSE = 0x01;
        public const byte SUBSTRING = 0x02;
        public const byte ADD_LEADING_ZERO = 0x03;

        // RSS feed device, first code byte
        public const byte RSS_GET_HEADLINE = 0x00;
        public const byte RSS_GET_TEXT = 0x01;
        public const byte RSS_GET_IMAGE = 0x02;
        public const byte RSS_GET_HEADLINE_ALL = 0x03;

        // HD player, first code byte
        public const byte HD_CONTROL_START = 0;
        public const byte HD_CONTROL_STOP = 1;
        public const byte HD_CONTROL_PAUSE = 2;
        public const byte HD_CONTROL_PRESHOW = 3;
        public const byte HD_CONTROL_MEDIAFORWARD = 4;
        public const byte HD_CONTROL_MEDIABACK = 5;
        public const byte HD_CONTROL_PLAYLIST_NEXT = 6;
        public const byte HD_CONTROL_PLAYLIST_PREVIOUS = 7;
        public const byte HD_CONTROL_PLAYLIST_REPEAT = 8;
        public const byte HD_CONTROL_INTERACTIVE = 9;
        public const byte HD_CONTROL_SWITCH_VIDEO = 10;
        public const byte HD_CONTROL_LOAD_PLAYLIST = 11;
        public const byte HD_CONTROL_LOAD_VIDEO = 12;
        public const byte HD_CONTROL_UNDEFINED = 13;
        public const byte HD_CONTROL_MUTE = 14;
        public const byte HD_CONTROL_KILL_APPLICATION = 15;
        public const byte HD_CONTROL_SAVE_CALIBRATION = 16;
        public const byte HD_CONTROL_LOAD_CALIBRATION = 17;
        public const byte HD_CONTROL_WINDOWED_MODE = 18;
        public const byte HD_CONTROL_BLACK_FRAME = 19;
        public const byte HD_CONTROL_WALL_FRAME = 20;
        public const byte HD_CONTROL_SLIDESHOW_EFFECT_RANDOM = 21;
        public const byte HD_CONTROL_SEQUENTIAL_SLIDESHOW_EFFECT = 22;
        public const byte HD_CONTROL_HIGH_RESOLUTION_CAL_MODE = 23;
        public const byte HD_CONTROL_RECALIBRATE = 24;
        public const byte HD_CONTROL_MOVE_UP = 25;
        public const byte HD_CONTROL_MOVE_DOWN = 26;
        public const byte HD_CONTROL_MOVE_LEFT = 27;
        public const byte HD_CONTROL_MOVE_RIGHT = 28;

        // UPnP remote, first code byte
        public const byte UPnP_START_REMOTE = 0x01;

        // IR gateway, first code byte (IR codes themselves are sent as text)
        public const byte IR_SET_LEARNING_STATE = 0xFF;
    }
}
