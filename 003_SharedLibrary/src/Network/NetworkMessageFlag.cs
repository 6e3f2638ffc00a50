namespace SharedLibrary.Network
{
    public enum NetworkMessageFlag
    {
        IdentTransmission,
        RequestIdent,
        StatusInformation,
        Disconnect,
        MANUAL,
        MYALIVE_ANSWER_DEVICE,
        RemoteBeginProject,
        RemoteFileList,
        RemoteDeleteProject,
        RequestFile,
        TransferEnd,
        ProjectRun,
        ProjectEnd,
        BeginUpdate,
        UnlockKey,
        UnlockKeyJukebox,
        RequestDeviceList,
        ResponseDeviceList,
        ResetDevice,
        ResetStartupProject,
        SaveSettings
    }
}
