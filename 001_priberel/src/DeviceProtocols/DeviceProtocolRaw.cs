/*
 * Passes outgoing bytes through unchanged and matches incoming bytes against the controller's
 * AwaitedResponses to pull out one parameter value. Each awaited pattern is text in which
 * parameter placeholders become "²". ProcessInput checks that the literal pieces occur in order,
 * extracts the parameter at index ReturnCommandRet, hands it to Program.ValueProcessor and removes
 * the entry. After each input, CleanUpAwaitedResponsesList drops expired entries. Both methods
 * lock on the instance, and the lock is re-entrant, so the cleanup call inside ProcessInput is
 * allowed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using priberel.Helper;
using SharedLibrary.Code;

namespace priberel.DeviceProtocols
{
    public class DeviceProtocolRaw : DeviceProtocol
    {
        /// <summary>
        /// There is no handshake, so the connection counts as up as soon as the protocol starts.
        /// </summary>
        public override void Initialize()
        {
            Connection.Connected = true;
        }

        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
            return bytes_out;
        }

        public override void ProcessInput(byte[] bytes_in)
        {
            EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_in);

            lock (this)
            {
                if (bytes_in != null && bytes_in.Length > 0)
                {
                    // Check if any codes are waiting
                    try
                    {
                        if (Connection.Controller.AwaitedResponses != null && Connection.Controller.AwaitedResponses.Count > 0 && bytes_in.Length > 0)
                        {
                            for (int i = 0; i < Connection.Controller.AwaitedResponses.Count; i++)
                            {
                                // Respect a timeout
                                if (Connection.Controller.AwaitedResponses[i].ReturnCommandTimeout != 0 && (Connection.Controller.AwaitedResponses[i].ReturnCommandTimestamp + (Connection.Controller.AwaitedResponses[i].ReturnCommandTimeout * 10000) <= DateTime.Now.Ticks)) continue;

                                // The input and the pattern are decoded with the same
                                // Encoding.Default, so character positions in one line up with the
                                // other.
                                string str_bytes = Encoding.Default.GetString(bytes_in, 0, bytes_in.Length);
                                string valuesToWaitFor = Encoding.Default.GetString(Connection.Controller.AwaitedResponses[i].ValuesToWaitFor.ToArray(), 0, Connection.Controller.AwaitedResponses[i].ValuesToWaitFor.Count);

                                // Replace the placeholders with ², so the parameters can be retrieved with a simple split
                                for (int j = 0; j < Connection.Controller.AwaitedResponses[i].Parameters.Count; j++)
                                {
                                    valuesToWaitFor = valuesToWaitFor.Replace("" + Connection.Controller.AwaitedResponses[i].Parameters[j].Placeholder, "²");
                                }

                                // Compare the response with the awaited response
                                string[] splitResponse = valuesToWaitFor.Split("²".ToCharArray());

                                bool found = (splitResponse.Length > 0 || valuesToWaitFor.Equals("²"));
                                int startIndex = 0;

                                for (int j = 0; j < splitResponse.Length; j++)
                                {
									// Each literal piece must appear after the previous one. The
									// +1 on startIndex requires at least one character between
									// pieces. For "T=21;H=40" the pieces are found at 0, 4 and 9,
									// so the pattern matches. An exception here, such as a start
									// index past the end, drops out to the outer catch and stops
									// checking the remaining entries.
									int partIndex = str_bytes.IndexOf(splitResponse[j], startIndex);
									if (partIndex == -1)
                                    {
                                        found = false;
                                        break;
                                    }
									startIndex = partIndex + splitResponse[j].Length + 1;
                                }

                                // Parse the parameters and return the values
                                if (found)
                                {
                                    byte[] foundValue = null;
                                    ParameterType foundType = (ParameterType)900;

                                    // A pattern made of a single placeholder takes the whole input
                                    // as the value, typed by the first parameter.
                                    if (valuesToWaitFor.Equals("²"))
                                    {
                                        // Only one placeholder
                                        foundValue = bytes_in;
                                        foundType = Connection.Controller.AwaitedResponses[i].Parameters[0].ValueType;
                                    }
                                    else
                                    {
                                        // Walks the pieces, moving lastIndex past each literal.
                                        // Number8, Number16 and Number32 take 1, 2 or 4
                                        // characters. Other types run up to the next literal, or
                                        // to the end of the input when the next literal is empty.
                                        // For "T=21;H=40", parameter 0 is "21", and parameter 1
                                        // takes the rest, "40".
                                        int lastIndex = str_bytes.IndexOf(splitResponse[0]);
                                        string returnValue = "";

                                        for (int j = 0; j < splitResponse.Length; j++)
                                        {
                                            lastIndex += splitResponse[j].Length;

                                            if (j < splitResponse.Length - 1)
                                            {
                                                int length = 0;

												if (Connection.Controller.AwaitedResponses[i].Parameters[j].ValueType == ParameterType.Number8 || Connection.Controller.AwaitedResponses[i].Parameters[j].ValueType == ParameterType.Number32 || Connection.Controller.AwaitedResponses[i].Parameters[j].ValueType == ParameterType.Number16)
												{
													switch (Connection.Controller.AwaitedResponses[i].Parameters[j].ValueType)
													{
														case ParameterType.Number8:
															length = 1;
															break;
														case ParameterType.Number16:
															length = 2;
															break;
														case ParameterType.Number32:
															length = 4;
															break;
													}
												}
												else if (splitResponse[j + 1].Length > 0)
												{
													length = str_bytes.IndexOf(splitResponse[j+1], lastIndex + 1) - lastIndex;
												}
												else
												{
													length = str_bytes.Length - lastIndex;
												}

												returnValue = str_bytes.Substring(lastIndex, length);

                                                lastIndex += returnValue.Length;
                                            }
                                            else
                                            {
                                                returnValue = str_bytes.Substring(lastIndex, str_bytes.Length - lastIndex);
                                                lastIndex += returnValue.Length;
                                            }

                                            // Extraction stops at parameter ReturnCommandRet, and
                                            // the value is turned back into bytes with the same
                                            // encoding.
                                            if (j == Connection.Controller.AwaitedResponses[i].ReturnCommandRet)
                                            {
                                                foundValue = Encoding.Default.GetBytes(returnValue.ToCharArray(), 0, returnValue.Length);
                                                foundType = Connection.Controller.AwaitedResponses[i].Parameters[j].ValueType;
                                                break;
                                            }
                                        }
                                    }

                                    // An entry is consumed only when a value was found and there
                                    // is a sender to update. The i-- keeps the entry that shifts
                                    // into slot i from being skipped. Entries without a sender
                                    // stay until they time out.
                                    if (foundValue != null && Connection.Controller.AwaitedResponses[i].ReturnCommandSender != null)
                                    {
                                        Program.ValueProcessor.UpdateObjectWithData(Connection.Controller.AwaitedResponses[i].ReturnCommandSender, foundValue, foundType);
                                        Connection.Controller.AwaitedResponses.Remove(Connection.Controller.AwaitedResponses[i]);
                                        i--;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception) { }

                    // Clean up the awaited responses waiting list
                    CleanUpAwaitedResponsesList();
                }
            }
        }

		public override void Shutdown()
        {
            Connection.Connected = false;
        }

        /// <summary>
        /// A zero timeout is replaced with 1000 (one second) on the entry itself, so after the
        /// first received packet no entry waits forever. Expired entries are removed, with i--
        /// keeping the loop on the shifted entry.
        /// </summary>
        public void CleanUpAwaitedResponsesList()
        {
            lock (this)
            {
                if (Connection.Controller.AwaitedResponses != null)
                {
                    for (int i = 0; i < Connection.Controller.AwaitedResponses.Count; i++)
                    {
						if (Connection.Controller.AwaitedResponses[i].ReturnCommandTimeout == 0)
						{
							Connection.Controller.AwaitedResponses[i].ReturnCommandTimeout = 1000;
						}
                        if (Connection.Controller.AwaitedResponses[i].ReturnCommandTimestamp + (Connection.Controller.AwaitedResponses[i].ReturnCommandTimeout * 10000) <= DateTime.Now.Ticks)
                        {
                            Connection.Controller.AwaitedResponses.Remove(Connection.Controller.AwaitedResponses[i]);
                            i--;
                        }
                    }
                }
            }
        }
    }
}
