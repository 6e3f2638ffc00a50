namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Kind of a control on a page. Upper-case and older names are aliases of the kind they stand for.
    /// </summary>
    public enum ObjectType
    {
        Button,
        Fader,
        Indicator,
        Chart,
        Label,
        Media,
        Textfield,
        Statusbar,
        Keyboard,
        WebBrowser,
        DesignBed,
        SystemVariable,
        SWITCH,
        Numeric,
        OBJ_LOGO,
        WP_INDICATOR,
        WP_TIMELINE_DISPLAY,
        WP_TIMELINE_POSITION_BAR,

        BUTTON = Button,
        INDICATOR = Indicator,
        ColumnBar = Indicator,
        DiagramGD = Chart,
        Slider = Fader,
        TOUCH_SLIDER = Fader,
        OBJ_LABEL = Label,
        OtWFMedia = Media,
        TextField = Textfield,
        TEXTBOX = Textfield,
        OtWFEditableText = Textfield,
        StatusBar = Statusbar,
        On_Off_Button = SWITCH
    }
}
