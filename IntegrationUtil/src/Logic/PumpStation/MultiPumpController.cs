using System;
using System.Collections;
using System.Globalization;
using IntegrationUtil.Comm;
using IntegrationUtil.Conf;

namespace IntegrationUtil.Logic.PumpStation
{
	/// <summary>
	/// Communication with GENIlink MPC devices.
	/// </summary>
	public class MultiPumpController
	{
        
		private const int MaxRetries = 0; //number of retries for each message. Weather or not all failed responses constitutes an offline station is decided on a higher level.
        
		/// <summary>
		/// Convert retrieved MPC station- and pump data to internal format.
		/// Must be done before other conversions, as the pump fields will be added to this data by this method.
		/// </summary>
		public static void ConvertStationFaultsAndPumpStatus(ConfigurationMode configurationMode, MpcData mpcData, ref PumpingData data)
		{
			int stationFaultCodes = mpcData.FaultCode;
			int stationWarningCodes = mpcData.WarningCode;
			bool isWarningAsFault = false;
		    // In Valnetra mode, a warning stands in for the station fault only when no fault is
		    // present, so a real fault code is never overwritten by a warning.
		    if (configurationMode == ConfigurationMode.Valnetra && stationFaultCodes == 0 && Cfg.Valnetra().IncludeWarningsAsFault)
		    {
		        stationFaultCodes = stationWarningCodes;
		        isWarningAsFault = true;
		    }
            
			data.StationFaults = stationFaultCodes;
			int systemFaultCodes;
			// The station code is mapped before the pump loop because the loop ORs pump faults
			// (bit 32) into the mapped value. A warning is mapped with the warning table.
			if (isWarningAsFault)
				ConvertStationWarningToSystemFault(stationFaultCodes, out systemFaultCodes);
			else
				ConvertStationFaultsToSystemFaults(stationFaultCodes, out systemFaultCodes);

			//set status of pumps in Pumping Station-data: "On", "Stand By" or "Fault"
			BitArray pumpsPresent = mpcData.PumpsPresent;
			BitArray pumpsRunning = mpcData.PumpsRunning;
			BitArray pumpsInFault = mpcData.PumpsFault;
			int firstPumpIndex = PumpingStation.GetFirstPumpIndex(configurationMode);
			int lastPumpIndex = PumpingStation.GetLastPumpIndex(configurationMode);
			int index = firstPumpIndex;
			while (index <= lastPumpIndex)
			{
				// The bit arrays are built from one byte each, so an offset above 7 would throw;
				// this guard caps the loop at six pumps (offsets 0 to 5).
				if (index - firstPumpIndex > 5) //should never happen, but just to be safe...
				{ break; }
				// Priority is fault, then running, then present, so a pump reporting both fault
				// and running is shown as FAULT.
				if (pumpsInFault[index-firstPumpIndex])
				{
					data.StatusOfPumps[index] = PumpStatusType.FAULT;
					// Any single faulted pump sets the pump fault bit 32, even when the station
					// code itself mapped to 0.
					systemFaultCodes |= 32;
				}
				else if (pumpsRunning[index-firstPumpIndex])
				{
					data.StatusOfPumps[index] = PumpStatusType.ON;
				}
				else if (pumpsPresent[index - firstPumpIndex])
				{
					data.StatusOfPumps[index] = PumpStatusType.STANDBY;
				}
				else
				{
					data.StatusOfPumps[index] = PumpStatusType.OFF;
				}
				index++;
			}
			// SystemFaults is written only after the loop so that pump fault bits are included;
			// the recalculations below read the updated pump states.
			data.SystemFaults = systemFaultCodes;
			data.RecalculateTotalAvailableCapacityInGpm();
			data.RecalculateChangeInNumberOfRunningPumps();
        }

		/// <summary>
		/// Convert retrieved MPC setpoint and flow data to internal format.
		/// </summary>
		public static void ConvertSetpointPressureAndFlow(Cfg config, MpcData mpcData, ref PumpingData data)
		{
			ushort flow = mpcData.Flow;
			// ushort.MaxValue marks an unavailable reading, so it becomes NaN rather than a
			// number. Flow is in tenths, so a raw 1234 gives 123.4.
			if (flow != ushort.MaxValue)
			{
				data.SetFlow(flow * 0.1);
			}
			else
			{
				data.SetFlow(double.NaN);
			}

			ushort setpoint = mpcData.Setpoint;
			if (setpoint != ushort.MaxValue)
			{
				double pressureSensorMinValue = double.Parse(config.Get(data.StationId, Cfg.StationCfg.PressureSensorMinPsiValue, "0"), NumberStyles.Any, CultureInfo.InvariantCulture);
				double pressureSensorMaxValue = double.Parse(config.Get(data.StationId, Cfg.StationCfg.PressureSensorMaxPsiValue, CfgDefaults.PressureSensorMaxPsiValue.ToString()), NumberStyles.Any, CultureInfo.InvariantCulture);
				// The setpoint is a fraction of the sensor range in steps of 1/10000. With min 0
				// and max 150, a raw 5000 gives 5000 * 150 / 10000 + 0 = 75.
				double setpointPressure = setpoint * (pressureSensorMaxValue - pressureSensorMinValue) / 10000.0 + pressureSensorMinValue;
				data.SetPressureSetpoint(setpointPressure);
			}
			else
			{
				data.SetPressureSetpoint(double.NaN);
			}

			//set pressure value. Original MPC value in mPsi
			ushort pressure = mpcData.Pressure;
			if (pressure != ushort.MaxValue)
			{
				// The raw value is in mPsi, so a raw 45000 gives 45.0 psi, stored in bar as PumpingData keeps it.
				data.SetPressure(Utilities.UnitConversionUtility.ConvertPressure(pressure * 0.001, PressureUnitType.psi, PressureUnitType.bar));
			}
			else
			{
				data.SetPressure(double.NaN);
			}
		}

		/// <summary>
		/// Translate between the Rainbird station fault enum values and the internal fault enum values.
		/// </summary>
		private static void ConvertStationFaultsToSystemFaults(int stationFault, out int systemFault)
		{
			// The specific codes are checked first; any other positive code falls through to the
			// generic 32, and 0 or a negative code maps to no fault.
			if (stationFault == 211)
			{
				systemFault = 1;
			}
			else if (stationFault == 210)
			{
				systemFault = 2;
			}
			else if (stationFault == 206 || stationFault == 214)
			{
				systemFault = 128;
			}
			else if (stationFault == 2)
			{
				systemFault = 8;
			}
			else if (stationFault == 213)
			{
				systemFault = 16;
			}
			else if (stationFault > 0)
			{
				systemFault = 32; //should rather be general System Fault, but DC does not have a field for that 
			}
			else
			{
				systemFault = 0; //no faults in station
			}
		}

		/// <summary>
		/// Translate between the Rainbird station warning enum values and the internal fault enum values.
		/// </summary>
		private static void ConvertStationWarningToSystemFault(int stationWarning, out int systemFaults)
		{
            
			// Only the listed pump-related codes raise bit 32; every other warning code maps to 0.
			if (IsPumpFaultOrWarning(stationWarning))
			{
				systemFaults = 32; //should rather be general System Fault, but DC does not have a field for that 
			}
			else
			{
				systemFaults = 0; //no faults in station
			}
		}

		/// <summary>
		/// Determine if the reported station warning is a pump fault/warning or a warning about something else.
		/// </summary>
		private static bool IsPumpFaultOrWarning(int code)
		{
			return (
				(code == 1) ||
				(code == 2) ||
				(code == 4) ||
				(code == 7) ||
				(code == 10) ||
				(code == 32) ||
				(code == 40) ||
				(code == 48) ||
				(code == 49) ||
				(code == 50) ||
				(code == 51) ||
				(code == 55) ||
				(code == 56) ||
				(code == 57) ||
				(code == 64) ||
				(code == 65) ||
				(code == 66) ||
				(code == 70) ||
				(code == 73) ||
				(code == 74) ||
				(code == 75) ||
				(code == 80) ||
				(code == 90) ||
				(code == 241) );
		}

		/// <summary>
		/// Update a GENIlink station with new settings.
		/// The Modbus address is extracted from the integration data.
		/// </summary>
		public static void UpdatePumpStation(IModbusTransceiver connection, PumpingData data)
		{
			byte modbusId = data.ModbusUnitId;
			// Unit ids outside 1..247 are skipped silently and no command is sent.
			if (modbusId >= 1 && modbusId <= 247)
			{
				// This check costs one extra Modbus round trip, and it throws from CheckResponse
				// when there is no valid reply.
				if (IsGeniConnectionEstablished(connection, modbusId)) //don't update station if GENIlink is offline
				{
                    // Register 101 is always written with 0x0004. Only register 100 changes: 1 for
                    // stop, 0 for start/resume.
                    ushort[] data100_101 = { 0x0001, 0x0004 }; //disable stop, enable lead pump
                    RegisterProtocolTelegram tgmSend;

					//send either start or stop command to GENIlink station via Modbus function 16 (Write Multiple Register: PRESET SYSTEM)					
					if (data.StopPumpingStation)
					{
						data100_101[0] = 0x0001;
						tgmSend = new RegisterProtocolTelegram(modbusId, CommUtil.WRITE_HOLDING_REGISTERS, (ushort)MpcModbusAddress.Control, 2, data100_101, 0);
						RegisterProtocolTelegram tgmResponse = connection.SendTelegramAndReceiveReply(ref tgmSend, MaxRetries); //send stop command
						CheckResponse(tgmResponse);
                    }
					else
					{
                        data100_101[0] = 0x0000;
                        tgmSend = new RegisterProtocolTelegram(modbusId, CommUtil.WRITE_HOLDING_REGISTERS, (ushort)MpcModbusAddress.Control, 2, data100_101, 0);
                        RegisterProtocolTelegram tgmResponse = connection.SendTelegramAndReceiveReply(ref tgmSend, MaxRetries); //send start/resume command
						CheckResponse(tgmResponse);
					}
				}
			}
		}

		/// <summary>
		/// Get data from a GENIlink station via Modbus and return the raw data.
		/// </summary>
		public static void FetchStationData(IModbusTransceiver connection, byte modbusAddress, ref MpcData data)
		{
			//prepare TX telegram
			RegisterProtocolTelegram tgmSend = new RegisterProtocolTelegram(modbusAddress, CommUtil.READ_HOLDING_REGISTERS, (ushort)MpcModbusAddress.FaultCode, 6);
			RegisterProtocolTelegram tgmResponse = connection.SendTelegramAndReceiveReply(ref tgmSend, MaxRetries); //register reading
			CheckResponse(tgmResponse);
			// The fault, warning and pump registers are truncated to their low byte, which limits
			// the pump bitmaps to 8 pumps.
			data.FaultCode = (byte)tgmResponse.GetRegisters()[0];
			data.WarningCode = (byte)tgmResponse.GetRegisters()[1];
			ushort[] pumpAllocation = tgmResponse.GetRegisters();
			// The registers at index 3 to 5 hold bitmaps with one bit per pump, where bit 0 is the
			// first pump.
			data.PumpsPresent = new BitArray(new byte[] { (byte)pumpAllocation[3] });
			data.PumpsRunning = new BitArray(new byte[] { (byte)pumpAllocation[4] });
			data.PumpsFault = new BitArray(new byte[] { (byte)pumpAllocation[5] });
			
			//prepare TX telegram
			tgmSend = new RegisterProtocolTelegram(modbusAddress, CommUtil.READ_HOLDING_REGISTERS, (ushort)MpcModbusAddress.VolumeFlow, 40);
			tgmResponse = connection.SendTelegramAndReceiveReply(ref tgmSend, MaxRetries); //register reading
			CheckResponse(tgmResponse);
			// Flow, setpoint and pressure sit at offsets 0, 6 and 39 of the 40-register block that
			// starts at 301.
			data.Flow = tgmResponse.GetRegisters()[0];
			data.Setpoint = tgmResponse.GetRegisters()[6];
			data.Pressure = tgmResponse.GetRegisters()[39];
		}

		/// <summary>
		/// Communication test of Modbus connection
		/// </summary>
		/// <param name="connection"> The connection parameters for the station (com port, ip address etc)</param>
		/// <param name="modbusUnitId">The modbus address on the bus. Usually one (1) for serial connections and zero (0) for TCP,
		/// but can be other value if a connection is shared amongst several physical Modbus devices.</param>
		public static bool IsGeniConnectionEstablished(IModbusTransceiver connection, byte modbusUnitId)
		{
			if (connection == null)
			{ return false; }
			// This reads the same register as the first value that FetchStationData reads.
			RegisterProtocolTelegram tgmSend = new RegisterProtocolTelegram(modbusUnitId, CommUtil.READ_HOLDING_REGISTERS, (ushort)MpcModbusAddress.FaultCode, 1);
			RegisterProtocolTelegram tgmResponse = connection.SendTelegramAndReceiveReply(ref tgmSend, MaxRetries);
			CheckResponse(tgmResponse);
			// A value of 159 in register 204 means the GENIbus link behind the Modbus gateway is
			// down, so a reply from the gateway alone does not count as online.
			return (tgmResponse.GetRegisters()[0] != 159 );
		}

		/// <summary>
		/// Checks if the response is valid and throws an exception if there is no valid reponse.
		/// </summary>
		private static void CheckResponse(RegisterProtocolTelegram tgmResponse)
		{
			// The checks run in order: no reply, then a malformed reply, then a Modbus exception
			// reply. Each throws, so callers get either valid registers or an exception.
			if (tgmResponse == null)
			{
				throw new Exception("No modbus response");
			}
			if (!tgmResponse.IsValid())
			{
				throw new Exception("Invalid modbus response");
			}
			if (tgmResponse.IsExceptionType())
			{
				string error = tgmResponse.GetExceptionCode().ToString();
				switch (tgmResponse.GetExceptionCode())
				{
					case 1:
						error += ": ILLEGAL FUNCTION";
						break;
					case 2:
						error += ": ILLEGAL DATA ADDRESS";
						break;
					case 3:
						error += ": ILLEGAL DATA VALUE";
						break;
					case 4:
						error += ": SLAVE DEVICE FAILURE";
						break;
				}
				// Exception codes with no text in the switch are still reported by number.
				throw new Exception("Modbus response contains exception code: " + error);
			}
		}
	}
}
