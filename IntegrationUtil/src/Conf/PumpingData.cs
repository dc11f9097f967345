using System;
using System.Globalization;
using IntegrationUtil.Logic;
using IntegrationUtil.Logic.Utilities;

namespace IntegrationUtil.Conf
{
    /// <summary>
    /// Holds the live readings of one station on top of its loaded configuration. The Has... flags
    /// are edge flags, meant to be read in the cycle right after the setter or recalculation that
    /// raised them.
    /// </summary>
    public class PumpingData
    {
        private readonly PumpingStation mStation;                   // holds configuration of this station
        
        private bool mStopPumpingStation;
        private double mFlowInM3ph;                                 // flow in m3ph
        private double mPressureInBar;                              // pressure in bar
        private double mPressureSetpointInPsi;                      // pressure in PSI
        private int mActiveStationAlarmCode;                        // active pumping station alarm code
        private int mNumberOfRunningPumps;                          // active number of running pumps


        public PumpingData(PumpStationID id, ConfigurationMode configurationMode)
        {
            try
            {
                LastUpdated                         = DateTime.Now;
                StopPumpingStation                  = false;
                mStation                            = new PumpingStation(id, configurationMode);
                // Loading has to finish before the next line runs, because CapacitiesInGpm is only
                // filled by LoadFromConfig.
                mStation.LoadFromConfig();

                PumpCapacitiesInGpm                 = mStation.CapacitiesInGpm;
                // This reads the same last index that sized PumpCapacitiesInGpm, so both arrays
                // line up index for index.
                int lastPumpIndex                   = PumpingStation.GetLastPumpIndex(configurationMode);
                // The array is sized LastPumpIndex+1 so that a pump index can be used directly as
                // the array index. Slots below FirstPumpIndex are never read by the recalculation
                // loops.
                StatusOfPumps                       = new PumpStatusType[lastPumpIndex + 1];

                for (int n = 0; n < StatusOfPumps.Length; n++)
                {
                    StatusOfPumps[n]                = PumpStatusType.UNKNOWN;
                }

                TotalAvailableCapacityInGpm         = 0;
                SystemFaults                        = 0;
                StationFaults                       = 0;
                mNumberOfRunningPumps               = 0;
                mActiveStationAlarmCode             = 0;
                
                HasStationAlarmAppeared             = false;
                HasStationAlarmDisappeared          = false;
                HasNumberOfRunningPumpsChangedToZero= false;
                HasNumberOfRunningPumpsChangedFromZero = false;
            }
            catch (Exception ex)
            {
                // Any parse or configuration error while loading is wrapped here, so callers see a
                // single exception type with the cause kept as the inner exception.
                throw new Exception("Failed to create Pumping Data object", ex );
            }
        }

        public PumpStationID StationId
        {
            get { return mStation.Id; }
        }
        
        public byte ModbusUnitId
        {
            get { return (byte)mStation.ModbusUnitId; }
        }
        
        /// <summary>
        /// Description/name of the pump station.
        /// </summary>
        public string Name
        {
            get { return mStation.Name; }
        }

        /// <summary>
        /// [GPM]
        /// Value read from ini file
        /// </summary>
        public double TotalCapacityInGpm
        {
            get { return mStation.TotalCapacityInGpm; } 
        }

        /// <summary>
        /// [Bar] Pressure correcponding to the total available flow (read from configuration ini file).
        /// </summary>
        internal double TotalPressureCapacityInBar
        {
            get { return mStation.TotalPressureCapacityInBar; }
        }

        /// <summary>
        /// [GPM]
        /// Calculated sum of all capacities of PumpStatus.Running pumps and PumpStatus.STANDBY pumps 
        /// </summary>
        internal double TotalAvailableCapacityInGpm { get; private set; }
        
        /// <summary>
        /// Sets [GPM] 'TotalAvailableCapacityInGpm'
        /// The total avalable capacity corresponds to the sum of all capacities of 'Running' and 'Standby' pumps.
        /// </summary>
        public void RecalculateTotalAvailableCapacityInGpm()
        {
            double capacityInGpm = 0;

            // Only indexes from FirstPumpIndex to LastPumpIndex are summed. If FirstPumpIndex is
            // greater than LastPumpIndex, the total stays 0.
            for (int n = mStation.FirstPumpIndex; n <= mStation.LastPumpIndex; n++)
            {
                if (StatusOfPumps[n] == PumpStatusType.ON || StatusOfPumps[n] == PumpStatusType.STANDBY )
                {
                    capacityInGpm += PumpCapacitiesInGpm[n];
                }
            }

            // The change check compares truncated whole GPM values, so drifts below one GPM do not
            // raise the flag. For example, 1200.4 followed by 1200.9 gives no change, while 1200.9
            // followed by 1201.0 does.
            int capacityRounded = (int)capacityInGpm;
            // This comparison must run before the assignment below, because it needs the previous
            // total.
            HasTotalAvailableCapacityChanged = (capacityRounded != (int)TotalAvailableCapacityInGpm);

            // The full unrounded value is stored, and the next comparison truncates it again.
            TotalAvailableCapacityInGpm = capacityInGpm;
        }

        /// <summary>
        /// Sets 'HasNumberOfRunningPumpsChangedToZero' to true when no pump is running this station, and 'HasNumberOfRunningPumpsChangedFromZero' to true
        /// when there was no running pump but now at least one pump is running.
        /// </summary>
        public void RecalculateChangeInNumberOfRunningPumps()
        {
            // This count only covers the configured pump range, unlike NumberOfRunningPumps, which
            // scans the whole array.
            int nbr = 0;
            for (int n = mStation.FirstPumpIndex; n <= mStation.LastPumpIndex; n++)
            {
                if (StatusOfPumps[n] == PumpStatusType.ON )
                {
                    nbr++;
                }
            }
            // The previous count is only updated when it changes, so a steady state clears both
            // flags on the next call. Each flag therefore stays true for one call only.
            if (mNumberOfRunningPumps != nbr)
            {
                // A drop to zero is checked first. A change from zero to zero cannot happen
                // because the counts differ.
                if ((nbr == 0)  )
                {
                    HasNumberOfRunningPumpsChangedFromZero = false;
                    HasNumberOfRunningPumpsChangedToZero = true;
                }
                else if (mNumberOfRunningPumps == 0)
                {
                    HasNumberOfRunningPumpsChangedFromZero = true;
                    HasNumberOfRunningPumpsChangedToZero = false;
                }
                else
                {
                    HasNumberOfRunningPumpsChangedFromZero = false;
                    HasNumberOfRunningPumpsChangedToZero = false;
                }

                mNumberOfRunningPumps = nbr;
            }
            else
            {
                HasNumberOfRunningPumpsChangedFromZero = false;
                HasNumberOfRunningPumpsChangedToZero = false;
            }
        }

        /// <summary>
        /// Total pressure capacity in the configured pressure unit. If NaN, string is empty ("").
        /// </summary>
        public string TotalPressureCapacity
        {
            get
            {
                double val = TotalPressureCapacityInBar;
                string txt = String.Empty;

                // NaN gives an empty string rather than "NaN".
                if (!Double.IsNaN(val))
                {
                    val = UnitConversionUtility.ConvertPressure(val, PressureUnitType.bar, mStation.PressureUnitType);
                    // The value is rounded away from zero before formatting, so a value of x.5
                    // always goes up. For example, 2.5 becomes 3, instead of "F0" applying its own
                    // rounding.
                    val = Math.Round(val, 0, MidpointRounding.AwayFromZero );

                    txt = String.Format(CultureInfo.InvariantCulture, "{0:F0}", val);
                }
                return txt;
            }
        }

        /// <summary>
        /// Sum of the capacity of all the running and standby pump(s), expressed in configured flow units.
        /// </summary>
        public string TotalAvailableCapacity
        {
            get
            {
                double val = TotalAvailableCapacityInGpm;
                string txt = String.Empty;

                if (!Double.IsNaN(val))
                {
                    val = UnitConversionUtility.ConvertFlow(val, FlowUnitType.gpm, mStation.FlowUnitType);
                    val = Math.Round(val, 0, MidpointRounding.AwayFromZero);
                    txt = String.Format( CultureInfo.InvariantCulture, "{0:F0}", val );
                }
                return txt;
            }
        }

        /// <summary>
        /// The number of set pumps in this station.
        /// </summary>
        public int NumberOfPumps
        {
            get { return mStation.NumberOfPumps; }
        }

        /// <summary>
        /// The number of running pumps in this station. This number will always be between 0 and 7.<br/>
        /// </summary>
        public int NumberOfRunningPumps
        {
            get
            {
                int running = 0;
                // This loop covers the whole array, including slots below FirstPumpIndex. Those
                // slots stay UNKNOWN unless someone sets them.
                for (int n = 0; n < StatusOfPumps.Length; n++)
                {
                    if (StatusOfPumps[n] == PumpStatusType.ON )
                    {
                        running++;
                    }
                }
                return running;
            }
        }

        public bool IsPilotPumpInstalled
        {
            get { return mStation.IsPilotPumpInstalled; }
        }

        /// <summary>
        /// Is true during the cycle where the pump stop was discovered
        /// </summary>
        public bool HasPumpStopRequestOccured { get; private set; }

        /// <summary>
        /// Is true during the cycle where no alarm was discovered after at least one or he last
        /// and only alarm disappeared
        /// </summary>
        public bool HasStationAlarmDisappeared { get; private set; }

        /// <summary>
        /// Is true during the cycle where this is the first error
        /// </summary>
        public bool HasStationAlarmAppeared { get; private set; }

        /// <summary>
        /// Is true when the total available capacity changes
        /// </summary>
        public bool HasTotalAvailableCapacityChanged { get; private set; }

        /// <summary>
        /// Is true when there is no more running pump here.
        /// </summary>
        public bool HasNumberOfRunningPumpsChangedToZero { get; private set; }

        /// <summary>
        /// Is true when the current number of running pumps changes from 0 to something else than 0.
        /// </summary>
        public bool HasNumberOfRunningPumpsChangedFromZero { get; private set; }

        public bool StopPumpingStation
        {
            get
            {
                return mStopPumpingStation;
            }
            set
            {
                // Setting the same value again clears the request flag, so it stays true only
                // until the next assignment after the change. Changing from true to false leaves
                // the flag as it was.
                if ( value != mStopPumpingStation )
                {
                    mStopPumpingStation = value;

                    if( value )
                    {
                        HasPumpStopRequestOccured = true;
                    }

                }
                else
                {
                    HasPumpStopRequestOccured = false;
                }
            }
        }

        /// <summary>
        /// Call this method to set 'StopPumpingStation' to true.
        /// It is useful to soft stop the running station before quitting the app, or for any other reason
        /// </summary>
        public void ForcePumpingStationStop()
        {
            // This bypasses the setter, so the flag is raised even if the station was already
            // stopped.
            mStopPumpingStation = true;
            HasPumpStopRequestOccured= true;
        }
        
        public DateTime LastUpdated { get; private set; }

        /// <summary>
        /// Flow, [gpm] is same as above but rounded to integer
        /// </summary>
        public string FlowInGpmRounded { get; private set; }

        /// <summary>
        /// Pressure, [Psi] is same as above but rounded to integer.
        /// </summary>
        public string PressureInPsiRounded { get; private set; }

        /// <summary>
        /// [PSI]
        /// Same as 'PressureSetpoint' but rounded to Integer string.
        /// </summary>
        public string PressureSetPointInPsiRounded { get; private set; }

        /// <summary>
        /// [GPM] (Gallons-per-minute)
        /// Recalculated in case the display unit is something else.
        /// </summary>
        public double FlowInGpm => (mFlowInM3ph*4.40287); 
         
        /// <summary>
        /// The pumping station's flow, in the flow unit defined in the configuration file, for display purpose.
        /// If flow setup in Gpm in config file then it is in Gpm..., if defined in M3ph, so too..., etc.
        /// Returns an empty string if NaN.
        /// </summary>
        public string Flow
        {
            get
            {
                string strval = string.Empty;
                double val    = mFlowInM3ph;

                if (!double.IsNaN(val))
                {
                    switch (mStation.FlowUnitType)
                    {
                        case FlowUnitType.gpm:
                            // Gpm and m3/h are shown as whole numbers, while l/s keeps one decimal
                            // because its values are smaller. For example, 100 m3/h shows as 440
                            // gpm, 27.8 l/s or 100 m3/h.
                            val = val*4.40287;
                            strval = string.Format(CultureInfo.InvariantCulture, "{0:F0}", val);
                            break;
                        case FlowUnitType.lps:
                            // 1 m3/h equals 1000 l / 3600 s, so the value is divided by 3.6.
                            val = val/3.6;
                            strval = string.Format(CultureInfo.InvariantCulture, "{0:F1}", val);
                            break;
                        case FlowUnitType.m3ph:
                            strval = string.Format(CultureInfo.InvariantCulture, "{0:F0}", val);
                            break;
                        // An unknown unit returns empty even when the value is valid.
                        default:
                            return string.Empty;
                    }
                }
                return strval;
            }
        } 

        /// <summary>
        /// 1 bar is about 14.507 psi. The float literal is widened to double, which adds small
        /// rounding noise beyond a few decimals.
        /// </summary>
        public double PressureInPsi => (mPressureInBar*14.507f);

        /// <summary>
        /// The pumping station's pressure in the configured pressure unit for display purpose.
        /// If pressure setup in Psi in config file then it is in Psi..., if defined in Bar, so too..., etc.
        /// Returns an empty string if NaN.
        /// </summary>
        public string Pressure
        {
            get
            {
                string strval = string.Empty;
                double val    = mPressureInBar;

                if (!double.IsNaN(val))
                {
                    switch (mStation.PressureUnitType)
                    {
                        case PressureUnitType.psi:
                            // PressureInPsi is reused so that psi display and the psi value share
                            // one factor.
                            val = PressureInPsi;
                            strval = string.Format(CultureInfo.InvariantCulture, "{0:F0}", val);
                            break;
                        case PressureUnitType.bar:
                            strval = string.Format(CultureInfo.InvariantCulture, "{0:F1}", val);
                            break;
                        default:
                            return string.Empty;
                    }
                }
                return strval;
            }
        }

        /// <summary>
        /// [PSI]
        /// The pressure setpoint of the pumping station.
        /// </summary>
        public double PressureSetpointInPsi => mPressureSetpointInPsi;

        /// <summary>
        /// The pressure setpoint of the pumping station in the configured unit.
        /// In case pressure unit is 'Bar', this setpoint pressure is recalculated.
        /// Returns an empty string if NaN.
        /// </summary>
        public string PressureSetpoint
        {
            get
            {
                string strval = string.Empty;
                double val = mPressureSetpointInPsi;

                if (!double.IsNaN(val))
                {
                    switch (mStation.PressureUnitType)
                    {
                        case PressureUnitType.psi:
                            strval = string.Format(CultureInfo.InvariantCulture, "{0:F0}",  val );
                            break;
                        case PressureUnitType.bar:
                            // This is the inverse of the bar-to-psi factor. For example, 72.5 psi
                            // gives about 5.0 bar.
                            val /= 14.507f;  // from psi to Bar
                            strval = string.Format(CultureInfo.InvariantCulture, "{0:F1}",val );
                            break;
                        default:
                            return string.Empty;
                    }
                }
                return strval;
            }
        }
        
        /// <summary>
        /// The current number of active system faults or error.
        /// </summary>
        public int SystemFaults { get; set; }
        
        /// <summary>
        /// Current active alarm code. If 0, not alarm.
        /// When set, it raises the alarm appeared/disappeared flags, but only if the code changed.
        /// </summary>
        public int StationFaults {
            get { return mActiveStationAlarmCode; }
            set {
                // The appeared and disappeared flags are only raised on a change of code. Writing
                // the same code again clears both, so each flag lasts one assignment. Changing
                // from one non-zero code to another raises Appeared again.
                if (value != mActiveStationAlarmCode)
                {
                    mActiveStationAlarmCode = value;

                    // Only a positive code counts as an alarm. A negative code raises Disappeared.
                    HasStationAlarmAppeared = (value > 0);
                    HasStationAlarmDisappeared = !HasStationAlarmAppeared;
                }
                else
                {
                    HasStationAlarmAppeared = false;
                    HasStationAlarmDisappeared = false;
                }
            }   
        }

        /// <summary>
        /// The RainBird system fault or error code, = "0" if no error , else = "2".
        /// </summary>
        public string RainBirdSystemFaultCode
        {
            // Any positive fault count maps to "2", and zero or a negative count maps to "0".
            get { return (SystemFaults > 0) ? "2" : "0"; }
        }

        /// <summary>
        /// Capacity of the respective pumps in GPM
        /// </summary>
        public double[] PumpCapacitiesInGpm { get; private set; }

        /// <summary>
        /// This is an array that consists of one element for each pump.
        /// These values tell if pump with ID  = current array index is actually in use or not. <br/>
        /// </summary>
        public PumpStatusType[] StatusOfPumps { get; private set; }

        public void SetFlow( double flowInM3ph )
        {
            // The raw value is stored even when it is NaN. The display getters then return empty
            // strings.
            mFlowInM3ph = flowInM3ph;

            if( Double.IsNaN( flowInM3ph  ) )
            {
                FlowInGpmRounded = string.Empty;
            }
            else
            {
                // The rounded string is built here, once per reading. With no format or culture
                // given, it follows the current culture, whereas Flow uses the invariant culture.
                FlowInGpmRounded = $"{Math.Round(flowInM3ph*4.40287, 0, MidpointRounding.AwayFromZero)}";
            }
        }

        public void SetPressure( double pressureInBar )
        {
            mPressureInBar = pressureInBar;

            if( Double.IsNaN( pressureInBar ) )
            {
                PressureInPsiRounded = string.Empty;
            }
            else
            {
                // This uses the double factor 14.507, while PressureInPsi uses the float literal,
                // so the two can differ in the last digits.
                PressureInPsiRounded = $"{Math.Round(pressureInBar*14.507, 0, MidpointRounding.AwayFromZero)}";
            }

        }
        
        public void SetPressureSetpoint( double pressureInPsi )
        {
            mPressureSetpointInPsi = pressureInPsi;

            if( Double.IsNaN( pressureInPsi ) )
            {
                PressureSetPointInPsiRounded = string.Empty;
            }
            else
            {
                // The setpoint arrives already in psi, so it is only rounded.
                PressureSetPointInPsiRounded = $"{Math.Round(pressureInPsi, 0, MidpointRounding.AwayFromZero)}";
            }
        }
    }
}
