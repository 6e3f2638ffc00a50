using System;
using System.Collections.Generic;
#if !WindowsCE
using System.IO.Ports;
using System.Management;
using System.Net.NetworkInformation;
#endif
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using priberel.DeviceProtocols;
using priberel.DigitalSignage;
using priberel.Helper;
using priberel.Properties;
using MySql.Data.MySqlClient;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using ObjectType = SharedLibrary.Code.Properties.ObjectType;

namespace priberel.AppCode
{
    public partial class CommandExecutor : ICommandExecutor
    {
        void ExecuteEvent(IxvaraCommand evt)
          {
              if (!Program.CurrentProject.Controllers[evt.ConnectionIndex].IsActive)
                  return;
              bool executeEvent = true;
              if (evt.AskIfSure)
              {
                  if (System.Windows.Forms.MessageBox.Show(Program.CurrentScreen, SharedLibrary.Components.RM.GetString("QUESTION_CONTINUE2") + "\r\n" + evt.DisplayName,
                                      SharedLibrary.Components.RM.GetString("QUESTION_CONTINUE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                      MessageBoxDefaultButton.Button1)
                      == DialogResult.No)
                  {
                      executeEvent = false;
                  }
              }
              if (executeEvent)
              {
                  if (Program.MySettings.EventLoggerActive)
                  {
                      string parentString = "";
                      if (parentControl != null)
                      {
                          parentString = "from control " + parentControl.Properties.Name;
                      }
                      else if (parentSystemVariable != null)
                      {
                          parentString = "from variable " + parentSystemVariable.Name;
                      }
                      //log command
                      string paramString = "";
                      if (evt.Parameters != null && evt.Parameters.Count > 0)
                      {
                          foreach (IxvaraCommandParameter param in evt.Parameters)
                          {
                              paramString += param.Value.ToString() + "|";
                          }
                      }
                      Helper.EventLogger.Log("COMMAND;" + parentString + ";" + evt.Trigger +";" + evt.Name + ";" +paramString);
                  }

                  var execEvt = (IxvaraCommand) evt.Clone();

                  #region Parse Parameters

                  if (execEvt.Parameters != null && execEvt.Parameters.Count > 0)
                  {
                      ParseAllEventParametersAndValue(execEvt);
                  }

                  #endregion

                  try
                  {
                      if (execEvt.ConnectionIndex >= 0 &&
                          execEvt.ConnectionIndex < Program.CurrentProject.Controllers.Count)
                      {
                          if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].SocketType ==
                              DeviceSocketType.TCP_CLIENT && Program.CurrentProject.Controllers[execEvt.ConnectionIndex].ReconnectBeforeUsage)
                          {
                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Stop();
                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Start();
                              Thread.Sleep(Program.CurrentProject.Controllers[execEvt.ConnectionIndex].ReconnectBeforeUsageWaitTime);
                          }
                          if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                              DeviceProtocolType.EIBNET ||
                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                              DeviceProtocolType.KNXNET_IP ||
                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                              DeviceProtocolType.LCNPCK ||
                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                              DeviceProtocolType.PFCLAN)
                          {
                              switch (execEvt.CommandType)
                              {
                                  case CommandType.INFO:
                                      switch (execEvt.Values[0])
                                      {
                                          case InfoCommand.GET_APP_STATUS:
                                              GetWingsApplicationStatus(execEvt.ConnectionIndex);
                                              break;
                                          case InfoCommand.GET_APP_VERSION:
                                              GetWingsApplicationVersion(execEvt.ConnectionIndex);
                                              break;
                                          case InfoCommand.GET_CURRENT_LOCATOR_POSITION:
                                              GetCurrentLocatorPosition(execEvt.ConnectionIndex);
                                              break;
                                          case InfoCommand.GET_TIMELINE_NAME:
                                              GetCurrentTimeline(execEvt.ConnectionIndex);
                                              break;
                                          case InfoCommand.GET_SLAVE_NAME:
                                              GetSlaveName(execEvt.ConnectionIndex,
                                                           long.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case InfoCommand.GET_SLAVE_IP:
                                              GetSlaveIP(execEvt.ConnectionIndex,
                                                         long.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case InfoCommand.GET_SLAVE_STATUS:
                                              GetSlaveStatus(execEvt.ConnectionIndex,
                                                             long.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case InfoCommand.GET_LAST_ERROR_OR_WARNING:
                                              GetLastErrorOrWarning(execEvt.ConnectionIndex);
                                              break;
                                          case InfoCommand.GET_LOOP_ENABLED:
                                              GetLoopEnabled(execEvt.ConnectionIndex);
                                              break;
                                      }
                                      break;
                                  default:
                                      bool sendCommand = true;
                                      switch (execEvt.Values[0])
                                      {
                                          case DigitalCommand.GO:
                                          case DigitalCommand.GO_EVEN_IN_PROJECT:
                                              if (Program.CurrentProject != null &&
                                                  Program.CurrentProject.ParentWP != null)
                                              {
                                                  AbortTimelineLoopsAndPlaylistPlayback(execEvt.ConnectionIndex);
                                              }
                                              break;
                                          case DigitalCommand.LOOP_ENABLE:
                                              int loopEnable = 0;
                                              if (execEvt.Parameters[0].Value is bool &&
                                                  bool.Parse(execEvt.Parameters[0].Value.ToString()))
                                                  loopEnable = 1;
                                              LoopEnable(execEvt.ConnectionIndex, loopEnable);
                                              sendCommand = false;
                                              break;
                                      }

                                      if (sendCommand)
                                      {
                                          int value = 0;
                                          if (parentControl != null)
                                          {
                                              value = parentControl.Value;
                                          }
                                          else if (parentSystemVariable != null)
                                          {
                                              try
                                              {
                                                  value = int.Parse(parentSystemVariable.Value.ToString());
                                              }
                                              catch
                                              {
                                                  value = 0;
                                              }
                                          }
                                          byte[] sendBytes = Program.ValueProcessor.ProcessValue(execEvt.Values,
                                                                                                 execEvt.Parameters,
                                                                                                 value);
                                          if (execEvt.ConnectionIndex >= 0 &&
                                              execEvt.ConnectionIndex < Program.CurrentProject.Controllers.Count)
                                          {
                                              if (sendBytes[0] == DigitalCommand.FADE_SET_GROUP_VALUE ||
                                                  sendBytes[0] == DigitalCommand.FADE_SET_OUTPUT_VALUE)
                                              {
                                                  float newFadeValue = value;
                                                  // value here between 0 and 32767
                                                  if (sendBytes[0] == DigitalCommand.FADE_SET_OUTPUT_VALUE)
                                                  {
                                                      double divisor = 32767d/Math.Pow(32767d, 0.4);
                                                      newFadeValue = (float) Math.Pow(newFadeValue/divisor, 2.5);
                                                      newFadeValue = Math.Max(0, newFadeValue);
                                                      newFadeValue = Math.Min(32767, newFadeValue);
                                                  }

                                                  byte[] valBytes = BitConverter.GetBytes(Convert.ToInt16((int) newFadeValue));
                                                  sendBytes[3] = valBytes[0];
                                                  sendBytes[4] = valBytes[1];
                                                  if (sendBytes[0] == DigitalCommand.FADE_SET_GROUP_VALUE)
                                                  {
                                                      Program.CurrentProject.FaderValues[sendBytes[2]].SetValue(value, parentControl);
                                                  }
                                                  else
                                                  {
                                                      Program.CurrentProject.AudioChannelValues[sendBytes[2]].SetValue(parentControl != null ? value : (int) newFadeValue, parentControl);
                                                  }
                                              }
                                              else if (sendBytes[0] == DigitalCommand.SWITCH_GROUP_VALUE)
                                              {
                                                  if (parentControl != null)
                                                  switch (parentControl.MouseStatusBeforeMouseDown)
                                                  {
                                                      case ObjectStatus.DEFAULT:
                                                          sendBytes[3] = 0x00;
                                                          break;
                                                      case ObjectStatus.ACTIVE:
                                                          sendBytes[3] = 0x01;
                                                          break;
                                                  }
                                                  Program.CurrentProject.SwitchValues[sendBytes[2]].SetValue(sendBytes[3], parentControl);
                                              }
                                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(sendBytes);
                                          }
                                      }

                                      break;
                              }
                          }
                          else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                   DeviceProtocolType.RAW)
                          {
                              if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].SocketType ==
                                  DeviceSocketType.INTERNAL)
                              {
                                      switch (execEvt.Values[0])
                                      {
                                          case ControlCommands.CONTROL_WAKE_ON_LAN:
                                              WakeOnLan(ref execEvt.Parameters);
                                              break;
                                          case ControlCommands.CONTROL_GET_CONNECTION_STATE:
                                              GetConnectionState(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_SET_OBJECT:
                                              switch (execEvt.Values[1])
                                              {
                                                  case ControlCommands.SET_OBJECT_POS:
                                                      SetObjectPosition(int.Parse("" + execEvt.Parameters[0].Value),
                                                                        int.Parse("" + execEvt.Parameters[1].Value),
                                                                        int.Parse("" + execEvt.Parameters[2].Value));
                                                      break;
                                                  case ControlCommands.SET_OBJECT_SIZE:
                                                      SetObjectSize(int.Parse("" + execEvt.Parameters[0].Value),
                                                                    int.Parse("" + execEvt.Parameters[1].Value),
                                                                    int.Parse("" + execEvt.Parameters[2].Value));
                                                      break;
                                                  case ControlCommands.SET_OBJECT_TEXT_PURE:
                                                      SetObjectText(int.Parse("" + execEvt.Parameters[0].Value),
                                                                    execEvt.Parameters[1].Value.ToString(),
                                                                    (bool) execEvt.Parameters[2].Value);
                                                      break;
                                                  case ControlCommands.SET_OBJECT_TEXT:
                                                      SetObjectText(int.Parse("" + execEvt.Parameters[0].Value),
                                                                    execEvt.Parameters[1].Value.ToString(),
                                                                    (bool) execEvt.Parameters[2].Value);
                                                      break;
                                                  case ControlCommands.SET_OBJECT_STATUS:
                                                      SetButtonPressed(int.Parse("" + execEvt.Parameters[0].Value),
                                                                       (bool) execEvt.Parameters[1].Value);
                                                      break;
                                                  case ControlCommands.SET_OBJECT_VALUE_0_100:
                                                      SetObjectValue(int.Parse("" + execEvt.Parameters[0].Value),
                                                                     int.Parse("" + execEvt.Parameters[1].Value));
                                                      break;
                                                  case ControlCommands.SET_OBJECT_VALUE_0_32767:
                                                      SetObjectValue(int.Parse("" + execEvt.Parameters[0].Value),
                                                                     int.Parse("" + execEvt.Parameters[1].Value));
                                                      break;
                                                  case ControlCommands.SET_OBJECT_INDICATOR_STATUS:
                                                      SetIndicatorStatus(int.Parse("" + execEvt.Parameters[0].Value),
                                                                         execEvt.Parameters[1].Value.ToString());
                                                      break;
                                              }
                                              break;
                                          case ControlCommands.CONTROL_PAGE:
                                              if (execEvt.Parameters.Count == 1)
                                                  Program.CurrentScreen.BeginInvoke(PageJumpDelegate, int.Parse("" + execEvt.Parameters[0].Value), false, false, "-");
                                              else if (execEvt.Parameters.Count == 2)
                                                  Program.CurrentScreen.BeginInvoke(PageJumpDelegate, int.Parse("" + execEvt.Parameters[0].Value), false, false, execEvt.Parameters[1].Value.ToString());
                                              break;
                                          case ControlCommands.CONTROL_QUIT:
                                              Close();
                                              break;
                                          case ControlCommands.CONTROL_GET_BATTERY_STATE:
                                              GetBatteryState();
                                              break;
                                          case ControlCommands.CONTROL_GET_WIRELESS_STRENGTH:
                                              GetWirelessStrength();
                                              break;
                                          case ControlCommands.CONTROL_SET_LED_STATE:
                                              SetLEDState(int.Parse("" + execEvt.Parameters[0].Value), int.Parse("" + execEvt.Parameters[1].Value));
                                              break;
                                          case ControlCommands.CONTROL_NOTIFY:
                                              Vibrate(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONNECTION_CONNECT_ALL:
                                              ConnectAll();
                                              break;
                                          case ControlCommands.CONNECTION_DISCONNECT_ALL:
                                              DisconnectAll();
                                              break;
                                          case ControlCommands.CONNECTION_RECONNECT_ALL:
                                              ReconnectAll();
                                              break;
                                          case ControlCommands.CONTROL_GET_MEMORY:
                                              GetMemoryUsage();
                                              break;
                                          case ControlCommands.CONTROL_GET_MACADDRESS:
                                              GetMacAddress();
                                              break;
                                          case ControlCommands.CONTROL_GET_WLAN_ADAPTER_STATUS:
                                              GetWlanAdapterStatus();
                                              break;
                                          case ControlCommands.CONTROL_GET_WATCHDOG_IP:
                                              GetWatchdogStatus();
                                              break;
                                          case ControlCommands.CONTROL_SET_VOLUME:
                                              SetVolume(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_GET_SERVER_STATUS:
                                              GetControlServerStatus();
                                              break;
                                          case ControlCommands.CONTROL_GET_LOCAL_IP:
                                              GetLocalIP();
                                              break;
                                          case ControlCommands.CONTROL_GET_SERVER_IP:
                                              GetControlServerIP();
                                              break;
                                          case ControlCommands.CONTROL_GET_SERVER_NAME:
                                              GetControlServerName();
                                              break;
                                          case ControlCommands.CONTROL_SET_ORIENTATION:
                                              SetScreenOrientation(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_SET_FULLSCREEN:
                                              SetFullscreenStatus((bool) execEvt.Parameters[0].Value);
                                              break;
                                          case ControlCommands.CONTROL_POWER_OFF:
                                              ComputerOperations.Shutdown(ShutDown.PowerOff);
                                              break;
                                          case ControlCommands.CONTROL_LOGOFF:
                                              ComputerOperations.Shutdown(ShutDown.LogOff);
                                              break;
                                          case ControlCommands.CONTROL_REBIND_ADAPTER:
                                              RebindNetworkAdapter();
                                              break;
                                          case ControlCommands.CONTROL_SET_DISPLAY_ON_OFF:
                                              switch (execEvt.Values[1])
                                              {
                                                  case 1:
                                                      Program.CurrentScreen.BeginInvoke(SetDisplayStatusDelegate,true);
                                                      break;
                                                  case 2:
                                                      Program.CurrentScreen.BeginInvoke(SetDisplayStatusDelegate,false);
                                                      break;
                                              }
                                              break;
                                          case ControlCommands.CONTROL_LOAD_PROFILE:
                                              LoadNetworkProfile("" + execEvt.Parameters[0].Value);
                                              break;
                                          case ControlCommands.CONTROL_GET_PROFILE:
                                              GetCurrentNetworkProfile();
                                              break;
                                          case ControlCommands.CONTROL_GET_MULTICAST_ADDRESS:
                                              GetMulticastAddress();
                                              break;
                                          case ControlCommands.CONTROL_GET_MULTICAST_STATUS:
                                              GetMulticastStatus();
                                              break;
                                          case ControlCommands.CONTROL_FADER_INCREMENT:
                                              Program.CurrentScreen.BeginInvoke(FaderIncrementDelegate, int.Parse("" + execEvt.Parameters[0].Value), int.Parse("" + execEvt.Parameters[1].Value));
                                              break;
                                          case ControlCommands.CONTROL_FADER_DECREMENT:
                                              Program.CurrentScreen.BeginInvoke(FaderDecrementDelegate, int.Parse("" + execEvt.Parameters[0].Value), int.Parse("" + execEvt.Parameters[1].Value));
                                              break;
                                          case ControlCommands.CONTROL_WAIT:
                                              Thread.Sleep(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_AUDIO:
                                              switch (execEvt.Values[1])
                                              {
                                                  case 0:
                                                      PlayAudio(execEvt.Parameters[0].Value.ToString());
                                                      break;
                                                  case 1:
                                                      StopAudio();
                                                      break;
                                                  case 2:
                                                      PauseAudio();
                                                      break;
                                              }
                                              break;
                                          case ControlCommands.CONTROL_RESTART:
                                              Program.ResetDevice();
                                              break;
                                          case ControlCommands.CONTROL_RESET:
                                              Program.ResetDevice();
                                              break;
                                          case ControlCommands.CONTROL_GET_DATETIME:
                                              GetDateTime("" + execEvt.Parameters[0].Value);
                                              break;
                                          case ControlCommands.CONTROL_RUN_EXE_FILE:
                                              string fileString = execEvt.Parameters[0].Value.ToString();
                                              int minimize = 0;
                                              string workingDir = "";
                                              if (execEvt.Parameters.Count > 1)
                                              {
                                                  minimize = int.Parse(execEvt.Parameters[1].Value.ToString());
                                                  workingDir = execEvt.Parameters[2].Value.ToString();
                                              }

                                              RunLocalFile(fileString, minimize, workingDir);
                                              break;
                                          case ControlCommands.CONTROL_TIMER_ENABLE:
                                              TimerEnable(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_TIMER_DISABLE:
                                              TimerDisable(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_MESSAGEBOX:
                                              MessageBox(execEvt.Parameters[0].Value.ToString());
                                              break;
                                          case ControlCommands.CONTROL_BUTTON_EXECUTE:
                                              ButtonExecute(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_RUN_WEB_FILE:
                                              try
                                              {
                                                  Program.CurrentScreen.BeginInvoke(new EventHandler(Program.CurrentScreen.SetTopMostFalse));
                                                  Thread.Sleep(200);
                                              }
                                              catch (Exception)
                                              {
                                              }
                                              Thread.Sleep(500);
                                              System.Diagnostics.Process.Start("" + execEvt.Parameters[0].Value, "" + execEvt.Parameters[1].Value);
                                              break;
                                          case ControlCommands.CONTROL_OBJECT_ENABLE:
                                              ObjectEnable(int.Parse("" + execEvt.Parameters[0].Value), true);
                                              break;
                                          case ControlCommands.CONTROL_OBJECT_DISABLE:
                                              ObjectEnable(int.Parse("" + execEvt.Parameters[0].Value), false);
                                              break;
                                          case ControlCommands.CONTROL_VARIABLE:
                                              switch (execEvt.Values[1])
                                              {
                                                  case ControlCommands.VARIABLE_ASSIGN:
                                                      AssignSystemVariable(execEvt.Parameters[0].Value.ToString(),
                                                                           execEvt.Parameters[1].Value,
                                                                           (bool) execEvt.Parameters[2].Value);
                                                      break;
                                                  case ControlCommands.VARIABLE_SAVE:
                                                      SaveVariable(execEvt.Parameters[0].Value.ToString(),
                                                                 execEvt.Parameters[1].Value.ToString(),
                                                                 (bool) execEvt.Parameters[2].Value);
                                                      break;
                                                  case ControlCommands.VARIABLE_SAVE_ALL:
                                                      SaveAllVariables(execEvt.Parameters[0].Value.ToString(),
                                                                       (bool) execEvt.Parameters[1].Value);
                                                      break;
                                                  case ControlCommands.VARIABLE_LOAD:
                                                      LoadVariable(execEvt.Parameters[0].Value.ToString(),
                                                                   execEvt.Parameters[1].Value.ToString());
                                                      break;
                                                  case ControlCommands.VARIABLE_LOAD_ALL:
                                                      LoadAllVariables(execEvt.Parameters[0].Value.ToString());
                                                      break;
                                              }
                                              break;
                                          case ControlCommands.CONTROL_GET_MULTICAST_DEVICES:
                                              GetMulticastDevices();
                                              break;
                                          case ControlCommands.CONTROL_GET_SYSTEM_VARIABLE:
                                              GetSystemVariable(execEvt.Parameters[0].Value.ToString());
                                              break;
                                          case ControlCommands.CONTROL_GET_OBJECT_VALUE:
                                              GetObjectValue(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_LOAD_LAST_PAGE:
                                              Program.CurrentScreen.BeginInvoke(PageJumpDelegate, int.Parse("" + Program.CurrentProject.LastPageIndex), false, false, Program.LastPageTransition);
                                              break;
                                          case ControlCommands.CONTROL_OBJECT_VISIBLE:
                                              Program.CurrentScreen.BeginInvoke(ObjectVisibleDelegate, int.Parse("" + execEvt.Parameters[0].Value), true);
                                              break;
                                          case ControlCommands.CONTROL_OBJECT_INVISIBLE:
                                              Program.CurrentScreen.BeginInvoke(ObjectVisibleDelegate, int.Parse("" + execEvt.Parameters[0].Value), false);
                                              break;
                                          case ControlCommands.CONTROL_CONNECT_CONTROLSERVER:
                                              ControlServerConnect(execEvt.Parameters[0].Value.ToString(), int.Parse("" + execEvt.Parameters[1].Value));
                                              break;
                                          case ControlCommands.CONTROL_DISCONNECT_CONTROLSERVER:
                                              ControlServerDisconnect();
                                              break;
                                          case ControlCommands.CONNECTION_CONNECT:
                                              ConnectionConnect(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONNECTION_DISCONNECT:
                                              ConnectionDisconnect(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONNECTION_RECONNECT:
                                              ConnectionReconnect(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_CLEAR_DRAW:
                                              ClearOverlayDrawing(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_GET_LASTRECEIVED:
                                              GetLastReceivedString(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_GET_LOCAL_MAC:
                                              GetLANAdapterStatus();
                                              break;
                                          case ControlCommands.CONTROL_SET_URL:
                                              WebBrowserSetURL(int.Parse("" + execEvt.Parameters[0].Value),
                                                               "" + execEvt.Parameters[1].Value);
                                              break;
                                          case ControlCommands.CONTROL_URL_FORWARD:
                                              WebBrowserForward(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_URL_BACK:
                                              WebBrowserBack(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_URL_STOP:
                                              WebBrowserStop(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_URL_REFRESH:
                                              WebBrowserRefresh(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.CONTROL_URL_ZOOM_TO:
                                              WebBrowserZoomTo(int.Parse("" + execEvt.Parameters[0].Value),
                                                               int.Parse("" + execEvt.Parameters[1].Value));
                                              break;
                                          case ControlCommands.CONTROL_URL_ZOOM_BY:
                                              WebBrowserZoomBy(int.Parse("" + execEvt.Parameters[0].Value),
                                                               int.Parse("" + execEvt.Parameters[1].Value));
                                              break;
                                          case ControlCommands.CONTROL_URL_ZOOM_BY_NEG:
                                              WebBrowserZoomBy(int.Parse("" + execEvt.Parameters[0].Value),
                                                               -1*int.Parse("" + execEvt.Parameters[1].Value));
                                              break;
                                          case ControlCommands.CONTROL_CALENDAR_ENABLE:
                                              Program.CurrentProject.CalendarExecutionEnabled = true;
                                              break;
                                          case ControlCommands.CONTROL_CALENDAR_DISABLE:
                                              Program.CurrentProject.CalendarExecutionEnabled = false;
                                              Program.CurrentProject.CurrentStartAppointment = null;
                                              break;
                                          case ControlCommands.CONTROL_GET_CALENDAR_ENABLED:
                                              GetCalendarExecutionStatus();
                                              break;
                                          case ControlCommands.CONTROL_PLAYLIST_PLAY:
                                              PlaylistPlay(execEvt.Parameters[0].Value.ToString());
                                              break;
                                          case ControlCommands.CONTROL_PLAYLIST_STOP:
                                              PlaylistStop();
                                              break;
                                          case ControlCommands.CONTROL_GET_PLAYLIST_STATUS:
                                              GetPlaylistPlayingStatus();
                                              break;
                                          case ControlCommands.CONTROL_GET_PLAYLIST_NAME:
                                              GetPlaylistPlayingName();
                                              break;
                                          case ControlCommands.CONTROL_CALENDAR_DELETE_APPOINTMENT:
                                              DeleteSelectedCalendarItem();
                                              break;
                                          case ControlCommands.CONTROL_TIMELINE_PLAY:
                                              TimelinePlay(execEvt.Parameters[0].Value.ToString());
                                              break;
                                          case ControlCommands.CONTROL_PLAYLIST_RESTART:
                                              PlaylistRestart();
                                              break;
                                          case ControlCommands.CONTROL_PLAYLIST_NEXT:
                                              PlaylistNext();
                                              break;
                                          case ControlCommands.CONTROL_PLAYLIST_PREVIOUS:
                                              PlaylistPrev();
                                              break;
                                          case ControlCommands.CONTROL_CALENDAR_STOP_APPOINTMENT:
                                              WingsAppointmentStop();
                                              break;
                                          case ControlCommands.TEXTFIELD_SAVE:
                                              SaveTextfieldContent(int.Parse("" + execEvt.Parameters[0].Value), execEvt.Parameters[1].Value.ToString(), (bool)execEvt.Parameters[2].Value);
                                              break;
                                          case ControlCommands.APPOINTMENT_GET_NAME:
                                              GetAppointmentDetail(Program.CurrentProject.CurrentStartAppointment, "Name");
                                              break;
                                          case ControlCommands.APPOINTMENT_GET_START:
                                              if (execEvt.Values[1] == 0)
                                                  GetAppointmentDetail(Program.CurrentProject.CurrentStartAppointment, "StartTime");
                                              else if (execEvt.Values[1] == 1)
                                              {
                                                  //appointment index on playlist and playlist name
                                                  int currentIndex = (int) execEvt.Parameters[0].Value;
                                                  string currentListPlaylistName = execEvt.Parameters[1].Value.ToString();

                                                  Appointment appointment = null;
                                                  List<Appointment> appointments = new List<Appointment>();
                                                  appointments.AddRange(NextJukeboxAppointments());
                                                  appointments.AddRange(NextJukeboxSerialAppointments());
                                                  appointments.Sort(Appointment.MySortFunction);
                                                  if (currentIndex >= 0 && currentIndex < appointments.Count)
                                                  {
                                                      appointment = appointments[currentIndex];
                                                  }
                                                  GetAppointmentDetail(appointment, currentListPlaylistName);
                                              }
                                              break;
                                          case ControlCommands.APPOINTMENT_GET_END:
                                              if (execEvt.Values[1] == 0)
                                                  GetAppointmentDetail(Program.CurrentProject.CurrentStartAppointment, "EndTime");
                                              else if (execEvt.Values[1] == 1)
                                                  GetAppointmentDetail(Program.CurrentProject.CurrentStartAppointment, "Duration");
                                              break;
                                          case ControlCommands.CALENDAR_REACTIVATE:
                                              CalendarReactivate();
                                              break;
                                          case ControlCommands.GET_CHART_12H_MIN:
                                              GetChart12HourMin(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.GET_CHART_12H_MAX:
                                              GetChart12HourMax(int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.DIGITAL_SIGNAGE:
                                              switch (execEvt.Values[1])
                                              {
                                                  case ControlCommands.GET_CHART_24H_MIN:
                                                      GetChart24HourMin(int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.GET_CHART_24H_MAX:
                                                      GetChart24HourMax(int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.GET_CHART_WEEK_MIN:
                                                      GetChartWeekMin(int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.GET_CHART_WEEK_MAX:
                                                      GetChartWeekMax(int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.DIGITAL_SIGNAGE_ADMIN:
                                                      MacroFunctionExecute(
                                                          int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.SET_IMAGE:
                                                      LoadImageToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                        execEvt.Parameters[1].Value.ToString());
                                                      break;
                                                  case ControlCommands.SET_TEXT:
                                                      LoadTextToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                       execEvt.Parameters[1].Value.ToString());
                                                      break;
                                                  case ControlCommands.SET_VIDEO:
                                                      if (execEvt.Parameters.Count == 3)
                                                      {
                                                          LoadVideoToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                            execEvt.Parameters[1].Value.ToString(),
                                                                            (bool) execEvt.Parameters[2].Value, false);
                                                      }
                                                      else if (execEvt.Parameters.Count == 4)
                                                      {
                                                          LoadVideoToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                            execEvt.Parameters[1].Value.ToString(),
                                                                            (bool) execEvt.Parameters[2].Value,
                                                                            !(bool) execEvt.Parameters[3].Value);
                                                      }
                                                      break;
                                                  case ControlCommands.VIDEO_PLAY:
                                                      VideoPlay(int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.VIDEO_PAUSE:
                                                      VideoPause(int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.VIDEO_STOP:
                                                      VideoStop(int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.SET_IMAGE_FOLDER:
                                                      LoadImageFolderToObject(
                                                          int.Parse("" + execEvt.Parameters[0].Value),
                                                          execEvt.Parameters[1].Value.ToString());
                                                      break;
                                                  case ControlCommands.SET_SANDBOARD_MODE:
                                                      ScreensaverEnable((bool) execEvt.Parameters[0].Value);
                                                      break;
                                                  case ControlCommands.GET_SANDBOARD_MODE:
                                                      GetScreensaverEnabled();
                                                      break;
                                                  case ControlCommands.DS_ADMIN_ONLY:
                                                      bool adminOnly = false;
                                                      if (execEvt.Parameters != null && execEvt.Parameters.Count > 0)
                                                          adminOnly = (bool) execEvt.Parameters[0].Value;
                                                      DigitalSignageAdmin(adminOnly);
                                                      break;
                                                  case ControlCommands.NEXT_VIDEO:
                                                      VideoNext(int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.PREVIOUS_VIDEO:
                                                      VideoPrevious(int.Parse("" + execEvt.Parameters[0].Value));
                                                      break;
                                                  case ControlCommands.SET_PLAYLIST:
                                                      LoadPlaylistToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                           execEvt.Parameters[1].Value.ToString(),
                                                                           (bool) execEvt.Parameters[2].Value);
                                                      break;
                                                  case ControlCommands.DS_DISABLE_CALENDAR:
                                                      DigitalSignageChecker.EnableCalendarExecution = false;
                                                      break;
                                                  case ControlCommands.DS_ENABLE_CALENDAR:
                                                      DigitalSignageChecker.EnableCalendarExecution = true;
                                                      break;
                                                  case ControlCommands.SET_PDF:
                                                      var zoom = "1";
                                                      if (execEvt.Parameters.Count == 4)
                                                          zoom = execEvt.Parameters[3].Value.ToString();
                                                      LoadPDFToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                      execEvt.Parameters[1].Value.ToString(),
                                                                      (bool) execEvt.Parameters[2].Value, zoom);
                                                      break;
                                                  case ControlCommands.VOLUME_DECREASE:
                                                      VolumeDecrease(int.Parse("" + execEvt.Parameters[0].Value),
                                                                     int.Parse("" + execEvt.Parameters[1].Value));
                                                      break;
                                                  case ControlCommands.VOLUME_INCREASE:
                                                      VolumeIncrease(int.Parse("" + execEvt.Parameters[0].Value),
                                                                     int.Parse("" + execEvt.Parameters[1].Value));
                                                      break;
                                                  case ControlCommands.SET_LIVE_VIDEO:
                                                      if (execEvt.Parameters.Count == 1)
                                                          LoadLiveVideoToObject(
                                                              int.Parse("" + execEvt.Parameters[0].Value), false, 0);
                                                      else if (execEvt.Parameters.Count == 2)
                                                          LoadLiveVideoToObject(
                                                              int.Parse("" + execEvt.Parameters[0].Value),
                                                              !(bool) execEvt.Parameters[1].Value, 0);
                                                      else if (execEvt.Parameters.Count == 3)
                                                      {
                                                          int connectionIndex = 0;
                                                          if (("" + execEvt.Parameters[2]) != "Default")
                                                              connectionIndex = int.Parse(("" + execEvt.Parameters[2]));
                                                          LoadLiveVideoToObject(
                                                              int.Parse("" + execEvt.Parameters[0].Value),
                                                              !(bool) execEvt.Parameters[1].Value, connectionIndex);
                                                      }
                                                      break;
                                                  case ControlCommands.SET_SWF:
                                                      LoadSWFToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                      execEvt.Parameters[1].Value.ToString());
                                                      break;
                                                  case ControlCommands.GET_CONNECTION_STATE:
                                                      GetDigitalSignageConnectionState();
                                                      break;
                                                  case ControlCommands.CONTROL_REMOTE_SHUTDOWN:
                                                      RemoteShutdown(execEvt.Parameters[0].Value.ToString(),
                                                                     execEvt.Parameters[1].Value.ToString());
                                                      break;
                                                  case ControlCommands.BRING_TO_FRONT:
                                                      BringMainWindowToFront();
                                                      BringToFront();
                                                      break;
                                                  case ControlCommands.SET_PPT:
                                                      LoadPPTToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                      execEvt.Parameters[1].Value.ToString(),
                                                                      (bool) execEvt.Parameters[2].Value);
                                                      break;
                                                  case ControlCommands.SET_MEDIA_FOLDER:
                                                      LoadMediaFolderToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                      (string)execEvt.Parameters[1].Value,
                                                                      (bool)execEvt.Parameters[2].Value);
                                                      break;
                                                  case ControlCommands.RNG_GET_NUMBER:
                                                      GenerateRandomNumber(int.Parse("" + execEvt.Parameters[0].Value),
                                                                      int.Parse("" + execEvt.Parameters[1].Value));
                                                      break;
                                                  case ControlCommands.DS_MINIMIZE_ALL_BUT_ADMIN:
                                                      MinimizeMainWindow();
                                                      MinimizeIxvaraProject();
                                                      break;
                                                  case ControlCommands.SET_FILE:
                                                      LoadSelectedFileToObject(int.Parse("" + execEvt.Parameters[0].Value),
                                                                      execEvt.Parameters[1].Value.ToString(),
                                                                      execEvt.Parameters[2].Value.ToString(),
                                                                      (bool)execEvt.Parameters[3].Value,
                                                                      !(bool)execEvt.Parameters[4].Value);
                                                      break;
                                                  case ControlCommands.SET_EXE:
                                                      LoadExecutableToObject(int.Parse(execEvt.Parameters[0].Value.ToString()),
                                                                      execEvt.Parameters[1].Value.ToString(),
                                                                      execEvt.Parameters[2].Value.ToString(),
                                                                      UInt16.Parse(execEvt.Parameters[3].Value.ToString()));
                                                      break;
                                                  case ControlCommands.WAKEUP_TIMER:
                                                      SetWakeupTimer(execEvt.Parameters[0].Value.ToString(),
                                                          int.Parse(execEvt.Parameters[1].Value.ToString()));
                                                      break;
                                                  case ControlCommands.DS_PRINT_SCREEN:
                                                      PrintPartOfScreen(int.Parse(execEvt.Parameters[0].Value.ToString()),
                                                          int.Parse(execEvt.Parameters[1].Value.ToString()),
                                                          int.Parse(execEvt.Parameters[2].Value.ToString()),
                                                          int.Parse(execEvt.Parameters[3].Value.ToString()));
                                                      break;
                                                  case ControlCommands.DS_SAVE_SCREEN:
                                                      SavePartOfScreen(int.Parse(execEvt.Parameters[0].Value.ToString()),
                                                          int.Parse(execEvt.Parameters[1].Value.ToString()),
                                                          int.Parse(execEvt.Parameters[2].Value.ToString()),
                                                          int.Parse(execEvt.Parameters[3].Value.ToString()),
                                                          execEvt.Parameters[4].Value.ToString());
                                                      break;
                                                  case ControlCommands.GET_MINUTES_TILL_NEXT_APPOINTMENT:
                                                      GetDigitalSignageTimeToNextAppointment();
                                                      break;
                                              }
                                              break;
                                      }
                              }
                          }
                          else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                   DeviceProtocolType.MAKRO)
                          {
                                      switch (execEvt.Values[0])
                                      {
                                          case ControlCommands.MATHEMATICAL_OPERATION:
                                              PerformMathematicalOperation(execEvt.Parameters[0].Value.ToString(),
                                                                          execEvt.Parameters[1].Value.ToString(),
                                                                          execEvt.Parameters[2].Value.ToString(),
                                                                          execEvt.Parameters[3].Value.ToString());
                                              break;
                                          case ControlCommands.IF_CLAUSE:
                                              PerformIfClause(
                                                              execEvt.Parameters[0].Value.ToString(),
                                                              execEvt.Parameters[1].Value.ToString(),
                                                              execEvt.Parameters[2].Value.ToString(),
                                                              execEvt.MakroCommands);
                                              break;
                                          case ControlCommands.SUBSTRING:
                                              PerformSubstring(execEvt.Parameters[0].Value.ToString(),
                                                                          int.Parse(execEvt.Parameters[1].Value.ToString()),
                                                                          int.Parse(execEvt.Parameters[2].Value.ToString()),
                                                                          execEvt.Parameters[3].Value.ToString());
                                              break;
                                          case ControlCommands.ADD_LEADING_ZERO:
                                              PerformAddLeadingZero(execEvt.Parameters[0].Value.ToString(),
                                                                          int.Parse(execEvt.Parameters[1].Value.ToString()),
                                                                          execEvt.Parameters[2].Value.ToString());
                                              break;
                                      }
                          }
                          else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                   DeviceProtocolType.RSS)
                          {
                                      switch (execEvt.Values[0])
                                      {
                                          case ControlCommands.RSS_GET_HEADLINE:
                                              GetNextRSSItemHeadline(execEvt.ConnectionIndex,
                                                                     int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.RSS_GET_TEXT:
                                              GetNextRSSItemText(execEvt.ConnectionIndex,
                                                                 int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.RSS_GET_IMAGE:
                                              GetNextRSSItemImage(execEvt.ConnectionIndex,
                                                                  int.Parse("" + execEvt.Parameters[0].Value));
                                              break;
                                          case ControlCommands.RSS_GET_HEADLINE_ALL:
                                              GetAllRSSHeadlines(execEvt.ConnectionIndex,
                                                                 int.Parse("" + execEvt.Parameters[0].Value),
                                                                 "" + execEvt.Parameters[1].Value,
                                                                 (bool) execEvt.Parameters[2].Value);
                                              break;
                                      }
                          }
                          else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                   DeviceProtocolType.OUTLOOK)
                          {
                              if (execEvt.Parameters[2].Value.ToString() == "True")
                                  execEvt.Parameters[2].Value = 1;
                              else if (execEvt.Parameters[2].Value.ToString() == "False")
                                  execEvt.Parameters[2].Value = 0;

                              if (execEvt.Parameters[3].Value.ToString() == "True")
                                  execEvt.Parameters[3].Value = 1;
                              else if (execEvt.Parameters[3].Value.ToString() == "False")
                                  execEvt.Parameters[3].Value = 0;

                              int connectionIndex = execEvt.ConnectionIndex;
                              int jukeBoxIndex = int.Parse("" + execEvt.Parameters[0].Value);
                              string jukeboxLocation = "";
                              string categories = "";

                              if(Program.MySettings.ExchangeOverwriteSettings)
                              {
                                  if (Program.MySettings.ExchangeLocation != "")
                                      jukeboxLocation = Program.MySettings.ExchangeLocation;
                                  else
                                      jukeboxLocation = "" + execEvt.Parameters[1].Value;

                                  if (Program.MySettings.ExchangeCategories != "")
                                      categories = Program.MySettings.ExchangeCategories;
                                  else if (execEvt.Parameters.Count > 4)
                                      categories = "" + execEvt.Parameters[4].Value;
                              }
                              else
                              {
                                  jukeboxLocation = "" + execEvt.Parameters[1].Value;
                                  if (execEvt.Parameters.Count > 4)
                                      categories = "" + execEvt.Parameters[4].Value;
                              }                              
                              int value1 = int.Parse("" + execEvt.Parameters[2].Value);
                              int value2 = int.Parse("" + execEvt.Parameters[3].Value);

                                      switch (execEvt.Values[0])
                                      {
                                          case AppointmentCommand.GET_NAME:
                                              GetCurrentOutlookAppointmentName(connectionIndex, jukeBoxIndex,
                                                                               jukeboxLocation, value1, value2,
                                                                               categories);
                                              break;
                                          case AppointmentCommand.GET_STATUS:
                                              GetCurrentOutlookAppointmentStatus(connectionIndex, jukeBoxIndex,
                                                                                 jukeboxLocation, value1, value2,
                                                                                 categories);
                                              break;
                                          case AppointmentCommand.GET_IMAGE:
                                              GetCurrentOutlookAppointmentImage(connectionIndex, jukeBoxIndex,
                                                                                jukeboxLocation, value1, value2,
                                                                                categories);
                                              break;
                                          case AppointmentCommand.GET_TEXT:
                                              GetCurrentOutlookAppointmentText(connectionIndex, jukeBoxIndex,
                                                                               jukeboxLocation, value1, value2,
                                                                               categories);
                                              break;
                                          case AppointmentCommand.GET_DATE_START:
                                              GetCurrentOutlookAppointmentDateStart(connectionIndex, jukeBoxIndex,
                                                                                    jukeboxLocation, value1, value2,
                                                                                    categories);
                                              break;
                                          case AppointmentCommand.GET_DATE_END:
                                              GetCurrentOutlookAppointmentDateEnd(connectionIndex, jukeBoxIndex,
                                                                                  jukeboxLocation, value1, value2,
                                                                                  categories);
                                              break;
                                          case AppointmentCommand.GET_ATTENDEES:
                                              GetCurrentOutlookAppointmentAttendees(connectionIndex, jukeBoxIndex,
                                                                                    jukeboxLocation, value1, value2,
                                                                                    categories);
                                              break;
                                          case AppointmentCommand.GET_ACTIVE:
                                              GetCurrentOutlookAppointmentActive(connectionIndex, jukeBoxIndex,
                                                                                 jukeboxLocation, value1, value2,
                                                                                 categories);
                                              break;
                                          case AppointmentCommand.GET_TIME_START:
                                              GetCurrentOutlookAppointmentTimeStart(connectionIndex, jukeBoxIndex,
                                                                                    jukeboxLocation, value1, value2,
                                                                                    categories);
                                              break;
                                          case AppointmentCommand.GET_TIME_END:
                                              GetCurrentOutlookAppointmentTimeEnd(connectionIndex, jukeBoxIndex,
                                                                                  jukeboxLocation, value1, value2,
                                                                                  categories);
                                              break;
                                          case AppointmentCommand.GET_LOCATION:
                                              GetCurrentOutlookAppointmentLocation(connectionIndex, jukeBoxIndex,
                                                                                   jukeboxLocation, value1, value2,
                                                                                   categories);
                                              break;
                                          case AppointmentCommand.GET_START_TIME_RELATIVE:
                                              GetCurrentOutlookAppointmentTimeStartRelative(connectionIndex,
                                                                                            jukeBoxIndex,
                                                                                            jukeboxLocation, value1,
                                                                                            value2, categories);
                                              break;
                                          case AppointmentCommand.GET_ORGANIZER:
                                              GetCurrentOutlookAppointmentOrganizer(connectionIndex, jukeBoxIndex,
                                                                                    jukeboxLocation, value1, value2,
                                                                                    categories);
                                              break;
                                          case AppointmentCommand.GET_CATEGORIES:
                                              GetCurrentOutlookAppointmentCategories(connectionIndex, jukeBoxIndex,
                                                                                   jukeboxLocation, value1, value2,
                                                                                   categories);
                                              break;
                                      }
                          }
                          else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                   DeviceProtocolType.EMAIL)
                          {
                              DeviceEMail dev =
                                  (DeviceEMail) Program.CurrentProject.Properties.Devices[execEvt.ConnectionIndex];

                                      if (execEvt.Values[0] == EMailCommand.EMAIL_SENT)
                                      {
                                              if (execEvt.Parameters.Count == 4)
                                              {
                                                  SendEMail(dev.Host, dev.Port, dev.Username,
                                                                dev.Password,
                                                                dev.From, execEvt.Parameters[0].Value.ToString(),
                                                                execEvt.Parameters[1].Value.ToString(),
                                                                execEvt.Parameters[2].Value.ToString(),
                                                                execEvt.Parameters[3].Value.ToString());
                                              } 
                                              else
                                              {
                                                  SendEMail(dev.Host, dev.Port, dev.Username,
                                                                dev.Password,
                                                                dev.From, execEvt.Parameters[0].Value.ToString(),
                                                                execEvt.Parameters[1].Value.ToString(),
                                                                execEvt.Parameters[2].Value.ToString(), "");
                                              }
                                      }
                          }
                          else
                          {
                              ObjectType objType;
                              if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                  DeviceProtocolType.KNXN_TWISTED)
                              {
                                  if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connected &&
                                      execEvt.Parameters != null &&
                                      execEvt.Parameters.Count > 0)
                                  {
                                      switch (execEvt.Values[0])
                                      {
                                          case KnxCommand.KNX_GROUP_ADDRESS_WRITE:
                                              GroupAddressWrite(((DeviceProtocolSiemensN146) Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), execEvt.Parameters[2].Value.ToString());
                                              break;
                                          case KnxCommand.KNX_GROUP_ADDRESS_READ:
                                              GroupAddressRead(((DeviceProtocolSiemensN146) Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), (bool)execEvt.Parameters[1].Value);
                                              break;
                                          case KnxCommand.KNX_VALUE_REFERENCING:
                                              if (parentControl != null)
                                              {
                                                  if ((execEvt.Parameters.Count < 3) || ((bool)execEvt.Parameters[2].Value))
                                                  {
                                                      objType = parentControl.Properties.ObjectType;
                                                      switch (objType)
                                                      {
                                                          case ObjectType.TOUCH_SLIDER:
                                                              GroupAddressWrite(((DeviceProtocolSiemensN146)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), "" + parentControl.Value);
                                                              break;
                                                          case ObjectType.SWITCH:
                                                              if (parentControl.Properties.MouseStatus == ObjectStatus.ACTIVE)
                                                                  GroupAddressWrite(((DeviceProtocolSiemensN146)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), "1");
                                                              else
                                                                  GroupAddressWrite(((DeviceProtocolSiemensN146)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), "0");
                                                              break;
                                                      }
                                                  }
                                              }
                                              else if (parentSystemVariable != null)
                                              {
                                                  if ((execEvt.Parameters.Count < 3) || ((bool)execEvt.Parameters[2].Value))
                                                      GroupAddressWrite(((DeviceProtocolSiemensN146)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), "" + parentSystemVariable.Value);
                                              }
                                              break;
                                      }
                                  }
                              }
                              else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                       DeviceProtocolType.KNXN_281)
                              {
                                  if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connected &&
                                      execEvt.Parameters != null &&
                                      execEvt.Parameters.Count > 0)
                                  {
                                      switch (execEvt.Values[0])
                                      {
                                          case KnxCommand.KNX_GROUP_ADDRESS_WRITE:
                                              GroupAddressWrite(((DeviceProtocolSiemensN148)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), execEvt.Parameters[2].Value.ToString());
                                              break;
                                          case KnxCommand.KNX_GROUP_ADDRESS_READ:
                                              GroupAddressRead(((DeviceProtocolSiemensN148)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), (bool)execEvt.Parameters[1].Value);
                                              break;
                                          case KnxCommand.KNX_VALUE_REFERENCING:
                                              if (parentControl != null)
                                              {
                                                  if ((execEvt.Parameters.Count < 3) || ((bool)execEvt.Parameters[2].Value))
                                                  {
                                                      objType = parentControl.Properties.ObjectType;
                                                      switch (objType)
                                                      {
                                                          case ObjectType.TOUCH_SLIDER:
                                                              GroupAddressWrite(((DeviceProtocolSiemensN148)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), "" + parentControl.Value);
                                                              break;
                                                          case ObjectType.SWITCH:
                                                              if (parentControl.Properties.MouseStatus == ObjectStatus.ACTIVE)
                                                                  GroupAddressWrite(((DeviceProtocolSiemensN148)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), "1");
                                                              else
                                                                  GroupAddressWrite(((DeviceProtocolSiemensN148)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), "0");
                                                              break;
                                                      }
                                                  }
                                              }
                                              else if (parentSystemVariable != null)
                                              {
                                                  if ((execEvt.Parameters.Count < 3) || ((bool)execEvt.Parameters[2].Value))
                                                      GroupAddressWrite(((DeviceProtocolSiemensN148)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), parentSystemVariable.Value.ToString());
                                              }
                                              break;
                                      }
                                  }
                              }
                              //eib                            
                              else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                       DeviceProtocolType.ABB)
                              {
                                  if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connected)
                                  {
                                      if (execEvt.Parameters != null && execEvt.Parameters.Count > 0)
                                      {
                                          switch (execEvt.Values[0])
                                          {
                                              case KnxCommand.KNX_GROUP_ADDRESS_WRITE:
                                                  GroupAddressWrite(((DeviceProtocolABB)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), execEvt.Parameters[2].Value.ToString());
                                                  break;
                                              case KnxCommand.KNX_GROUP_ADDRESS_READ:
                                                  GroupAddressRead(((DeviceProtocolABB)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), (bool)execEvt.Parameters[1].Value);
                                                  break;
                                              case KnxCommand.KNX_VALUE_REFERENCING:
                                                  if (parentControl != null)
                                                  {
                                                      if ((execEvt.Parameters.Count < 3) ||
                                                          ((bool)execEvt.Parameters[2].Value))
                                                      {
                                                          objType = parentControl.Properties.ObjectType;
                                                          switch (objType)
                                                          {
                                                              case ObjectType.TOUCH_SLIDER:
                                                                  GroupAddressWrite(((DeviceProtocolABB)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), ""+ parentControl.Value);
                                                                  break;
                                                              case ObjectType.SWITCH:
                                                                  if (parentControl.Properties.MouseStatus ==
                                                                      ObjectStatus.ACTIVE)
                                                                      GroupAddressWrite(((DeviceProtocolABB)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), "1");
                                                                  else
                                                                      GroupAddressWrite(((DeviceProtocolABB)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), "0");
                                                                  break;
                                                          }
                                                      }
                                                  }
                                                  else if (parentSystemVariable != null)
                                                  {
                                                      if ((execEvt.Parameters.Count < 3) ||
                                                          ((bool)execEvt.Parameters[2].Value))
                                                          GroupAddressWrite(((DeviceProtocolABB)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol), execEvt.Parameters[0].Value.ToString(), execEvt.Parameters[1].Value.ToString(), parentSystemVariable.Value.ToString());
                                                  }
                                                  break;
                                          }
                                      }
                                      else if (execEvt.MakroCommands != null)
                                      {
                                          //make a macro
                                          try
                                          {
                                              for (int i = 0; i < execEvt.MakroCommands.Count; i++)
                                              {
                                                  if (execEvt.MakroCommands[i].ConnectionIndex == -1)
                                                  {
                                                      execEvt.MakroCommands[i].ConnectionIndex = execEvt.ConnectionIndex;
                                                  }

                                                  ExecuteEvent(execEvt.MakroCommands[i]);
                                              }
                                          }
                                          catch (Exception ex)
                                          {
                                              throw new Exception(ex.Message);
                                          }
                                      }
                                      else
                                      {
                                          Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(
                                              execEvt.Values.ToArray());
                                      }
                                  }
                              }
                              //Pioneer LC-5500 Plasma Display
                              else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                       DeviceProtocolType.PIONEER)
                              {
                                  if (parentControl != null)
                                  {
                                      Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(
                                          Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters,
                                                                              parentControl.Value));
                                  }
                                  else if (parentSystemVariable != null)
                                  {
                                      try
                                      {
                                          Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(
                                              Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters,
                                                                            int.Parse(parentSystemVariable.Value.ToString())));
                                      }
                                      catch
                                      {
                                          Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(
                                              Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters, 0));
                                      }
                                  }
                                  else
                                  {
                                      Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(
                                          Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters, 0));
                                  }
                              }
                              //Psipenta
                              //Clever Concepts
                              //Lightmaster
                              else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                       DeviceProtocolType.PSIPENTA ||
                                  Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                       DeviceProtocolType.CLEVER_CONCEPTS ||
                                  Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                       DeviceProtocolType.LIGHTMASTER)
                              {
                                  int value = 0;
                                  switch (execEvt.Values[0])
                                  {
                                      case SCLanCommand.SET_STATUS_CMD:
                                          SetStatus("" + ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol).ReturnValues[int.Parse("" + execEvt.Parameters[0].Value)]);
                                          break;
                                      case SCLanCommand.SET_HISTORY_CMD:
                                          string tempValueString = execEvt.Parameters[1].Value.ToString();
                                          double tempValue = 0;
                                          try
                                          {
                                              tempValue = Double.Parse(tempValueString);
                                          }
                                          catch
                                          {
                                              if (tempValueString.Contains(","))
                                                  tempValueString = tempValueString.Replace(',', '.');
                                              else if (tempValueString.Contains("."))
                                                  tempValueString = tempValueString.Replace('.', ',');
                                              try
                                              {
                                                  tempValue = Double.Parse(tempValueString);
                                              }
                                              catch
                                              {
                                                  //Zahl konnte nicht konvertiert werden
                                              }
                                          }
                                          ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol).SendValues[int.Parse("" + execEvt.Parameters[0].Value)] = (byte)Math.Round(tempValue, 0);
                                          ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol).DMXValueChanged = true;
                                          break;
                                      case SCLanCommand.SET_CURRENT_STATUS_CMD:
                                          SetStatus("" + ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol).ReturnValues[int.Parse("" + execEvt.Parameters[0].Value)]);
                                          break;
                                      case SCLanCommand.SET_CHNLVAL_FADE_CMD:
                                          if (parentControl != null)
                                          {
                                              value = parentControl.Value;
                                          }
                                          else if (parentSystemVariable != null)
                                          {
                                              try
                                              {
                                                  value = int.Parse(parentSystemVariable.Value.ToString());
                                              }
                                              catch
                                              {
                                                  value = 0;
                                              }
                                          }
                                          FadeSCLANValue(execEvt.ConnectionIndex, execEvt.Values, execEvt.Parameters, value);
                                          break;
                                      case SCLanCommand.SET_GRPLVAL_FADE_CMD:
                                          if (parentControl != null)
                                          {
                                              value = parentControl.Value;
                                          }
                                          else if (parentSystemVariable != null)
                                          {
                                              try
                                              {
                                                  value = int.Parse(parentSystemVariable.Value.ToString());
                                              }
                                              catch
                                              {
                                                  value = 0;
                                              }
                                          }
                                          FadeSCLANValue2(execEvt.ConnectionIndex, execEvt.Values, execEvt.Parameters, value);
                                          break;
                                      case SCLanCommand.SET_CHNLVAL3S_FADE_CMD:
                                          if (parentControl != null)
                                          {
                                              value = parentControl.Value;
                                          }
                                          else if (parentSystemVariable != null)
                                          {
                                              try
                                              {
                                                  value = int.Parse(parentSystemVariable.Value.ToString());
                                              }
                                              catch
                                              {
                                                  value = 0;
                                              }
                                          }
                                          Fade3Values(execEvt.ConnectionIndex, execEvt.Values, execEvt.Parameters, value);
                                          break;
                                      default:
                                          if (parentControl != null)
                                          {
                                              value = parentControl.Value;
                                          }
                                          else if (parentSystemVariable != null)
                                          {
                                              try
                                              {
                                                  value = int.Parse(parentSystemVariable.Value.ToString());
                                              }
                                              catch
                                              {
                                                  value = 0;
                                              }
                                          }
                                          byte[] valueBuffer = Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters,value);
                                          SendSCLANValue(execEvt.ConnectionIndex, valueBuffer);
                                          break;
                                  }
                              }
                              else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                       DeviceProtocolType.HDPLAYER)
                              {
                                  var connection = Program.CurrentProject.Controllers[execEvt.ConnectionIndex];
                                  switch (execEvt.Values[0])
                                  {
                                      case ControlCommands.HD_CONTROL_START:
                                          SendValueToHDPlayer("q", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_STOP:
                                          SendValueToHDPlayer("~", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_PAUSE:
                                          SendValueToHDPlayer("#", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_PRESHOW:
                                          SendValueToHDPlayer("m", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_MEDIAFORWARD:
                                          SendValueToHDPlayer("+", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_MEDIABACK:
                                          SendValueToHDPlayer("-", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_PLAYLIST_NEXT:
                                          SendValueToHDPlayer("*", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_PLAYLIST_PREVIOUS:
                                          SendValueToHDPlayer("$", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_PLAYLIST_REPEAT:
                                          SendValueToHDPlayer("A", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_INTERACTIVE:
                                          SendValueToHDPlayer("i", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_SWITCH_VIDEO:
                                          SendValueToHDPlayer("p", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_LOAD_PLAYLIST:
                                          SendValueToHDPlayer(execEvt.Parameters[0].Value.ToString(), connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_LOAD_VIDEO:
                                          SendValueToHDPlayer("(" + execEvt.Parameters[0].Value.ToString() + ")", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_UNDEFINED:
                                          SendValueToHDPlayer("!", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_MUTE:
                                          SendValueToHDPlayer("P", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_KILL_APPLICATION:
                                          SendValueToHDPlayer("x", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_SAVE_CALIBRATION:
                                          SendValueToHDPlayer(">", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_LOAD_CALIBRATION:
                                          SendValueToHDPlayer("<", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_WINDOWED_MODE:
                                          SendValueToHDPlayer("f", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_BLACK_FRAME:
                                          SendValueToHDPlayer("b", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_WALL_FRAME:
                                          SendValueToHDPlayer("w", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_SLIDESHOW_EFFECT_RANDOM:
                                          SendValueToHDPlayer("%", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_SEQUENTIAL_SLIDESHOW_EFFECT:
                                          SendValueToHDPlayer("s", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_HIGH_RESOLUTION_CAL_MODE:
                                          SendValueToHDPlayer("C", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_RECALIBRATE:
                                          SendValueToHDPlayer("R", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_MOVE_UP:
                                          SendValueToHDPlayer("u", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_MOVE_DOWN:
                                          SendValueToHDPlayer("d", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_MOVE_LEFT:
                                          SendValueToHDPlayer("l", connection);
                                          break;
                                      case ControlCommands.HD_CONTROL_MOVE_RIGHT:
                                          SendValueToHDPlayer("r", connection);
                                          break;
                                  }
                              }
                              else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                      DeviceProtocolType.UPNP_AV_REMOTE)
                              {
                                  if (execEvt.Values[0] == ControlCommands.UPnP_START_REMOTE)
                                      UPnPAdmin();
                              }
                              else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                      DeviceProtocolType.RELAYGW)
                              {
                                  if(execEvt.Values[0] == RelayCommand.RELAY_SET_CHANNEL_MODE)
                                  {
                                      int value = 0;
                                      if (parentControl != null)
                                      {
                                          value = parentControl.Value;
                                      }
                                      else if (parentSystemVariable != null)
                                      {
                                          try
                                          {
                                              value = int.Parse(parentSystemVariable.Value.ToString());
                                          }
                                          catch
                                          {
                                              value = 0;
                                          }
                                      }
                                      byte[] valueBuffer = Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters, value);
                                      SendiTachRelayValue(execEvt.ConnectionIndex, valueBuffer);
                                  } 
                              }
                              else if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].DeviceType ==
                                      DeviceProtocolType.IRDEVICE)
                              {
                                  if (execEvt.Values[0] != ControlCommands.IR_SET_LEARNING_STATE)
                                  {
                                      SendiTachIRCommand(execEvt.ConnectionIndex, execEvt.Values.ToArray());
                                  }                                  
                              }                          
                              else if (execEvt.MakroCommands != null && execEvt.MakroCommands.Count > 0)
                              {
                                  //make a macro
                                  try
                                  {
                                      for (int i = 0; i < execEvt.MakroCommands.Count; i++)
                                      {
                                          if (execEvt.MakroCommands[i].ConnectionIndex == -1)
                                          {
                                              execEvt.MakroCommands[i].ConnectionIndex = execEvt.ConnectionIndex;
                                          }

                                          ExecuteEvent(execEvt.MakroCommands[i]);
                                      }
                                  }
                                  catch (Exception ex)
                                  {
                                      throw new Exception(ex.Message);
                                  }
                              }                              
                              else
                              {
                                  if (execEvt.Values != null)
                                  {
                                      //send the data
                                      if (parentControl != null)
                                      {
                                          Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(
                                              Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters,
                                                                                parentControl.Value));
                                      }
                                      else if (parentSystemVariable != null)
                                      {
                                          try
                                          {
                                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(
                                                  Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters,
                                                                                    int.Parse(
                                                                                        parentSystemVariable.Value.
                                                                                            ToString())));
                                          }
                                          catch
                                          {
                                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(
                                                  Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters, 0));
                                          }

                                          if (Program.CurrentProject.Controllers[evt.ConnectionIndex].DeviceType ==
                                              DeviceProtocolType.WEBRESOURCE && evt.Name.Equals("GetText"))
                                          {
                                              //another workaround for getting the resource text --> the RawDevice will create an awaitedresponse
                                              //that could not be found if we ask for both, GetText and SetText, but unfortunately, there's no way
                                              //to send bytes and strings at the same time on a TCP device

                                              ((DeviceProtocolWebResource)Program.CurrentProject.Controllers[evt.ConnectionIndex].Connection.DeviceProtocol).GetText((string)evt.Parameters[0].Value, null, parentSystemVariable, (string)evt.Parameters[2].Value);
                                          }
                                      }
                                      else
                                      {
                                          Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Send(
                                              Program.ValueProcessor.ProcessValue(execEvt.Values, execEvt.Parameters, 0));
                                      }
                                  }

                                  //cleanup waitfor awaitedresponse-list
                                  try
                                  {
                                      ((DeviceProtocolRaw)Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Connection.DeviceProtocol).CleanUpAwaitedResponsesList();
                                  }
                                  catch (Exception)
                                  {
                                  }

                                  if (execEvt.ReturnCommandReceive != null && Program.CurrentProject.Controllers[execEvt.ConnectionIndex].AwaitedResponses.IndexOf(execEvt.ReturnCommandReceive) == -1)
                                  {
                                      Program.CurrentProject.Controllers[execEvt.ConnectionIndex].AwaitedResponses.Add(
                                          execEvt.ReturnCommandReceive);
                                      
                                      execEvt.ReturnCommandReceive.ReturnCommandTimestamp = DateTime.Now.Ticks;
                                      execEvt.ReturnCommandReceive.ValuesToWaitFor = new List<byte>();
                                      if (parentControl != null)
                                      {
                                          execEvt.ReturnCommandReceive.ValuesToWaitFor.AddRange(Program.ValueProcessor.ProcessValue(execEvt.ReturnCommandReceive.Values, execEvt.Parameters,
                                                                                                                                    parentControl.Value));
                                          execEvt.ReturnCommandReceive.ReturnCommandSender = parentControl;
                                      }
                                      else if (parentSystemVariable != null)
                                      {
                                          try
                                          {
                                              execEvt.ReturnCommandReceive.ValuesToWaitFor.AddRange(Program.ValueProcessor.ProcessValue(execEvt.ReturnCommandReceive.Values, execEvt.Parameters,
                                                                                            int.Parse(
                                                                                                parentSystemVariable.Value.
                                                                                                    ToString())));
                                          }
                                          catch
                                          {
                                              execEvt.ReturnCommandReceive.ValuesToWaitFor.AddRange(Program.ValueProcessor.ProcessValue(execEvt.ReturnCommandReceive.Values,
                                                                                                                                    execEvt.Parameters,
                                                                                                                                    0));
                                          }
                                          
                                          execEvt.ReturnCommandReceive.ReturnCommandSender = parentSystemVariable;
                                      }
                                      else
                                      {
                                          execEvt.ReturnCommandReceive.ValuesToWaitFor.AddRange(Program.ValueProcessor.ProcessValue(execEvt.ReturnCommandReceive.Values,
                                                                                                                                    execEvt.Parameters,
                                                                                                                                    0));
                                      }

                                      execEvt.ReturnCommandReceive.ReturnCommandRet =
                                          execEvt.ReturnCommandRet;
                                  }
                              
                                
                                if (execEvt.ReturnCommandExecute != null && Program.CurrentProject.Controllers[execEvt.ConnectionIndex].AwaitedResponses.IndexOf(execEvt.ReturnCommandExecute) == -1)
                                {
                                    Program.CurrentProject.Controllers[execEvt.ConnectionIndex].AwaitedResponses.Add(
                                        execEvt.ReturnCommandExecute);                                        
                                    execEvt.ReturnCommandExecute.ReturnCommandTimestamp = DateTime.Now.Ticks;
                                    execEvt.ReturnCommandExecute.ValuesToWaitFor = new List<byte>();
                                    if (parentControl != null)
                                    {
                                        execEvt.ReturnCommandExecute.ValuesToWaitFor.AddRange(Program.ValueProcessor.ProcessValue(execEvt.ReturnCommandExecute.Values, execEvt.Parameters,
                                                                                                                                   parentControl.Value));

                                        execEvt.ReturnCommandExecute.ReturnCommandSender = parentControl;
                                    }
                                    else if (parentSystemVariable != null)
                                    {
                                        try
                                        {
                                            execEvt.ReturnCommandExecute.ValuesToWaitFor.AddRange(Program.ValueProcessor.ProcessValue(execEvt.ReturnCommandExecute.Values,
                                                                                          execEvt.Parameters,
                                                                                          int.Parse(
                                                                                              parentSystemVariable.Value.
                                                                                                  ToString())));
                                        }
                                        catch
                                        {
                                            execEvt.ReturnCommandExecute.ValuesToWaitFor.AddRange(Program.ValueProcessor.ProcessValue(execEvt.ReturnCommandExecute.Values,
                                                                                                                                   execEvt.Parameters,
                                                                                                                                   0));
                                        }

                                        execEvt.ReturnCommandExecute.ReturnCommandSender = parentSystemVariable;
                                    }
                                    else
                                    {
                                        execEvt.ReturnCommandExecute.ValuesToWaitFor.AddRange(Program.ValueProcessor.ProcessValue(execEvt.ReturnCommandExecute.Values,
                                                                                                                                   execEvt.Parameters,
                                                                                                                                   0));
                                    }

                                    execEvt.ReturnCommandExecute.ReturnCommandRet =
                                        execEvt.ReturnCommandRet;
                                }
                            }
                          }

                          if (Program.CurrentProject.Controllers[execEvt.ConnectionIndex].SocketType ==
                              DeviceSocketType.TCP_CLIENT &&
                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].ReconnectAfterUsage)
                          {
                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Stop();
                              Program.CurrentProject.Controllers[execEvt.ConnectionIndex].Start();
                          }
                      }
                  }
                  catch (ThreadAbortException tae)
                  {
                  }
                  catch (NullReferenceException nre)
                  {
                  }
                  catch (Exception ex)
                  {
                      Program.WriteLog("Error in ExecuteEvent: " + ex.Message + "\r\n" + "\t" +
                                         ex.StackTrace);
                      throw ex;
                  }
              }
          }
    }
}
