/*
 * Holds one pumping station's settings and moves them to and from a configuration store. The
 * constructor picks the store by configuration mode, LoadFromConfig fills every property from it,
 * and SaveToConfig writes them back. FirstPumpIndex and LastPumpIndex re-read the general settings
 * through the static helpers on each access, and they bound both the loading and the saving of
 * per-pump capacities. NumberOfPumps, TotalCapacityInGpm, ToString and SaveToConfig all read
 * CapacitiesInGpm, which stays null until LoadFromConfig runs or the property is set.
 */
using System;
using System.Globalization;
using IntegrationUtil.Logic;

namespace IntegrationUtil.Conf
{    
    public class PumpingStation
    {
        private readonly Cfg mCfg;
        private readonly ConfigurationMode mConfigurationMode; 

        public PumpingStation(PumpStationID id, ConfigurationMode configurationMode)
        {
            Id                 = id;
            mConfigurationMode = configurationMode;
            // The store is chosen once, here: LorroTo uses its own store, and every other mode
            // falls to the Valnetra store.
            mCfg               = (configurationMode == ConfigurationMode.LorroTo ) ? Cfg.LorroTo() : Cfg.Valnetra();
        }

        public void LoadFromConfig()
        {
            // Any parse failure is rethrown with the station id in the message. Properties
            // assigned before the failing line keep their new values, and the ones after it keep
            // their old values, so a partly loaded station can remain.
            try
            {
                Name           = mCfg.Get(Id, Cfg.StationCfg.Name, "Dorbelia MPC");
                ModbusUnitId   = int.Parse(mCfg.Get(Id, Cfg.StationCfg.ModBusAddress,                CfgDefaults.ModbusAddress.ToString()));
                
                var pressureSensorMaxValInPsi = mCfg.Get(Id, Cfg.StationCfg.PressureSensorMaxPsiValue, CfgDefaults.PressureSensorMaxPsiValue.ToString());
                // NumberStyles.Any with InvariantCulture reads "." as the decimal point whatever
                // the machine culture is.
                PressureSensor = new PressureSensor(Double.Parse(pressureSensorMaxValInPsi, NumberStyles.Any, CultureInfo.InvariantCulture));
                
                // Capacities load before any other numeric setting, and the array size follows
                // LastPumpIndex as it stands at this moment.
                CapacitiesInGpm   = LoadCapacitiesInGpmFromCfg();
                ModbusTcpIpAddr   = mCfg.Get(Id, Cfg.StationCfg.ModbusTcpIpAddress,                    "");
                ModbusTcpPortNo   = UInt16.Parse(mCfg.Get(Id, Cfg.StationCfg.ModbusTcpPortNo,          CfgDefaults.ModbusTcpPortNo.ToString()));
                    
                // Enum.Parse is case-sensitive here, so the stored unit text must match an enum
                // member name exactly. ToString in SaveToConfig writes it in that form.
                FlowUnitType      = (FlowUnitType)Enum.Parse(typeof(FlowUnitType),  mCfg.Get(Id, Cfg.StationCfg.FlowUnit, CfgDefaults.FlowUnit.ToString() ) );
                PressureUnitType  = (PressureUnitType)Enum.Parse(typeof(PressureUnitType), mCfg.Get(Id, Cfg.StationCfg.PressureUnit, CfgDefaults.PressureUnit.ToString()) );
                IsPilotPumpInstalled = Boolean.Parse(mCfg.Get(Id, Cfg.StationCfg.PilotPumpInstalled, false.ToString() ) );
                // A missing entry yields 0 bar rather than an exception.
                var totalCapPressureInBar = mCfg.Get(Id, Cfg.StationCfg.TotalPressureCapacityInBar, "0");
                TotalPressureCapacityInBar = Double.Parse(totalCapPressureInBar, NumberStyles.Any, CultureInfo.InvariantCulture);
       
            } catch (Exception ex)
            {
                throw new Exception("Failed to create Pumping Station #" + Id, ex);
            }
        }

        public PumpStationID Id { get; set; }
        
        /// <summary>
        /// Description/name of the pump station.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The Modbus 'unit ID' of this pumping station,
        /// i.e. tells the Modbus client on which Modbus slave this request shall be executed.
        /// </summary>
        public int ModbusUnitId { get; set; }

        public PressureSensor PressureSensor { get; set; }

        public FlowUnitType FlowUnitType { get; set; }

        public PressureUnitType PressureUnitType { get; set; }
        
        /// <summary>
        /// The maximum capacities for each pump in this station, in GPM.<br/>
        /// The length of this array equals 'LastPumpIndex'+1, the first array element always being at index 0.<br/>
        /// </summary>
        public double[] CapacitiesInGpm { get; set; }

        /// <summary>
        /// [Bar] Pressure correcponding to the total available flow (read from configuration ini file).
        /// </summary>
        public double TotalPressureCapacityInBar { get; set; }


        /// <summary>
        /// IP address of this station in case Modbus TCP is available, otherwise it is empty
        /// </summary>
        public string ModbusTcpIpAddr { get; set; }

        /// <summary>
        /// IP port number of this station in case Modbus TCP communication is available
        /// </summary>
        public UInt16 ModbusTcpPortNo { get; set; }

        /// <summary>
        /// The number of set pumps in this station.
        /// </summary>
        public int NumberOfPumps
        {
            get
            {
                int nbrOfPumps = 0;

                foreach (double cap in CapacitiesInGpm)
                {
                    // The cast truncates, so a capacity of 0.9 gpm does not count as a pump.
                    // Negative entries do not count either.
                    if ((int)cap > 0)
                    {
                        nbrOfPumps++;
                    }
                }
                return nbrOfPumps;
            }
        }

        public bool IsPilotPumpInstalled { get; set; }

        public double TotalCapacityInGpm
        {
            get
            {
                double capacityInGpm = 0;

                // All entries are summed, including those below FirstPumpIndex. After
                // LoadFromConfig those are 0, so they add nothing.
                foreach (double item in CapacitiesInGpm)
                {
                    capacityInGpm += item;
                }
                return capacityInGpm;
            } 
        }

        /// <summary>
        /// Call this method to retrieve the first pump index,
        /// </summary>
        public int FirstPumpIndex
        {
            get { return GetFirstPumpIndex(mConfigurationMode); }
        }

        /// <summary>
        /// Call this method to retrieve the last pump index, be it the pilot pump or the last large pump
        /// </summary>
        public int LastPumpIndex
        {
            get { return GetLastPumpIndex(mConfigurationMode); }
        }

        public override string ToString()
        {
            // The text follows the store's TCP flag, not whether ModbusTcpIpAddr is empty. With
            // TCP enabled and no address it prints an empty host.
            string comm = mCfg.IsModbusTcpEnabled() ? string.Format("Modbus TCP: {0}:{1}", ModbusTcpIpAddr, ModbusTcpPortNo) : 
                                                      string.Format("Modbus unit ID: {0}", ModbusUnitId );
            // The total capacity is converted from gpm into the configured display unit before
            // formatting. F0 then prints it with no decimals.
            double cap  = Logic.Utilities.UnitConversionUtility.ConvertFlow( TotalCapacityInGpm, FlowUnitType.gpm, FlowUnitType); 
            string unit = FlowUnitType.GetText();
            return string.Format("ID: {0} - {1} - {2} pumps - Total capacity: {3:F0} {4} - {5}", Id, Name, NumberOfPumps, cap, unit, comm );
        }

        public void SaveToConfig()
        {
            // There are seven keys, indexed 0 to 6. This matches the upper clamp in
            // GetLastPumpIndex, so capDefs[n] stays in range for any clamped last index.
            Cfg.StationCfg[] capDefs = { 
                Cfg.StationCfg.Capacity0, Cfg.StationCfg.Capacity1, 
                Cfg.StationCfg.Capacity2, Cfg.StationCfg.Capacity3,
                Cfg.StationCfg.Capacity4, Cfg.StationCfg.Capacity5, 
                Cfg.StationCfg.Capacity6
            };  


            mCfg.Set( Id, Cfg.StationCfg.Name,              Name );
            mCfg.Set( Id, Cfg.StationCfg.ModBusAddress,     ModbusUnitId.ToString() );
            // The sensor minimum is always stored as 0, whatever was configured before.
            mCfg.Set( Id, Cfg.StationCfg.PressureSensorMinPsiValue, "0");
            mCfg.Set(Id, Cfg.StationCfg.PressureSensorMaxPsiValue, PressureSensor.MaxInPsi, 0.01);


            // CapacitiesInGpm must hold at least LastPumpIndex+1 entries. If the general last
            // index is raised after loading, the loop reads past the end of the array.
            int lastPumpIdx = LastPumpIndex;
            for (int n = FirstPumpIndex; n <= lastPumpIdx; n++ )
            {
                // Only pumps from the first to the last index are written. Keys below the first
                // index are left as they are in the store.
                mCfg.Set(Id, capDefs[n], CapacitiesInGpm[n], 0.01);
            }

            // The stored total is derived from the current capacities, not kept separately, so it
            // always matches the per-pump entries just written.
            mCfg.Set(Id, Cfg.StationCfg.TotalCapacity,      TotalCapacityInGpm, 0.01);
            mCfg.Set(Id, Cfg.StationCfg.ModbusTcpIpAddress, ModbusTcpIpAddr);
            mCfg.Set(Id, Cfg.StationCfg.ModbusTcpPortNo,    ModbusTcpPortNo.ToString() );
            mCfg.Set(Id, Cfg.StationCfg.FlowUnit,           FlowUnitType.ToString() );
            mCfg.Set(Id, Cfg.StationCfg.PressureUnit,       PressureUnitType.ToString() );
            mCfg.Set(Id, Cfg.StationCfg.PilotPumpInstalled, IsPilotPumpInstalled.ToString() );
            mCfg.Set(Id, Cfg.StationCfg.TotalPressureCapacityInBar, TotalPressureCapacityInBar, 0.1);
        }

        private double[] LoadCapacitiesInGpmFromCfg()
        {
            int lastPumpIdx = LastPumpIndex;
            // Array index equals pump index. For example, first 1 and last 6 give seven slots:
            // slot 0 is forced to 0, and slots 1 to 6 are read from Capacity1 to Capacity6.
            double[] capacities = new double[lastPumpIdx+1];
            Cfg.StationCfg[] capDefs = { 
                Cfg.StationCfg.Capacity0, Cfg.StationCfg.Capacity1, 
                Cfg.StationCfg.Capacity2, Cfg.StationCfg.Capacity3,
                Cfg.StationCfg.Capacity4, Cfg.StationCfg.Capacity5, 
                Cfg.StationCfg.Capacity6
            };

            for (int n = 0; n <= lastPumpIdx; n++)
            {
                if ( n < FirstPumpIndex )
                {
                    capacities[n] = 0;
                }
                else
                {
                    // A missing key gives 0, which NumberOfPumps then treats as no pump at that
                    // index.
                    string val = mCfg.Get(Id, capDefs[n], "0" );
                    capacities[n] = Double.Parse(val, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
            }
            return capacities;
        }

        public static int GetFirstPumpIndex( ConfigurationMode configurationMode )
        {
            // The mode default is kept when the store cannot be opened or its value is not an
            // integer, because the exception is swallowed before defVal is reassigned.
            int defVal    = configurationMode == ConfigurationMode.LorroTo  ? CfgDefaults.FirstPumpIndexLorroTo : CfgDefaults.FirstPumpIndexValnetra;
            try
            {
                Cfg cfg   = configurationMode == ConfigurationMode.LorroTo ? Cfg.LorroTo() : Cfg.Valnetra();
                string val= cfg.Get(Cfg.GeneralCfg.FirstPumpIndex,  defVal.ToString() );
                defVal = Int32.Parse(val);
                // Only negative values are clamped, here to 0. There is no upper bound and no
                // comparison with the last index.
                if (defVal < 0)
                {
                    defVal = 0;
                }
            }
            catch (Exception ) { }
            return defVal;
        }
 
        public static int GetLastPumpIndex(ConfigurationMode configurationMode)
        {
            // A parse failure or a store error keeps this mode default.
            int defVal = configurationMode == ConfigurationMode.LorroTo ? CfgDefaults.LastPumpIndexLorroTo : CfgDefaults.LastPumpIndexValnetra;

            try
            {
                string val;
                
                if (configurationMode == ConfigurationMode.LorroTo)
                {
                    val = Cfg.LorroTo().Get(Cfg.GeneralCfg.LastPumpIndex, defVal.ToString());
                    defVal = Int32.Parse(val);
                    // Values above 6 are clamped so that they fit the seven capacity keys. For
                    // example, a stored "9" under LorroTo yields 6.
                    if (defVal > 6)
                    {
                        defVal = 6;
                    }
                }
                else
                {
                    val = Cfg.Valnetra().Get(Cfg.GeneralCfg.LastPumpIndex, defVal.ToString());
                    defVal = Int32.Parse(val);
                    // The non-LorroTo mode allows at most index 5, so a stored "6" becomes 5 and
                    // the Capacity6 key is never used in that mode.
                    if (defVal > 5)
                    {
                        defVal = 5;
                    }
                }
            }
            catch (Exception ) { }
            return defVal;
        }
    }
}
