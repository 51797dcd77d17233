/*
 * Builds the rows the GUI shows for each CAN message, both commands sent to the device and status
 * messages read back from it, and keeps them in static list properties. Each row is a CAN object
 * holding a signal name, a description, a supported flag and a unit text. addingValuesList creates
 * sixteen lists, fills each in a fixed order, and only then binds each one as ItemsSource to a
 * list box on the MainWindow held in mw, so mw must be set before it runs. Calling it again builds
 * new lists and rebinds them, so code still holding an earlier list keeps the old object rather
 * than the one on screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Timers;

namespace BelviVio.Conf_Init_GUI
{
    /// <summary>
    /// Static and shared by the whole program: every list property stays null until something
    /// assigns it, and readers always see whatever addingValuesList assigned last.
    /// </summary>
    public static class InitConfig
    {
        /*This file is the init config for controls on UI.
         */

        // To Commands

        /// <summary>
        /// [In DBC File] General Reset. In Program, it can Reboot, clear fault and command, and reset to default setting.
        /// Named as in the object GeneralReset mentioned in the datatable.
        /// </summary>
        public static List<CAN> generalReset_List { get; set; }

        /// <summary>
        /// Rows for the charger command sent to the device: instance first, then forward mode
        /// status.
        /// </summary>
        public static List<CAN> chargerCommand_list { get; set; }

        /// <summary>
        /// Four rows for the input side of configure command 2: instance, the two percentage
        /// limits, and the shore breaker size in amperes.
        /// </summary>
        public static List<CAN> chargerConfigureCommand2Input_list { get; set; }

        /// <summary>
        /// Rows for the inverter command: instance, then the inverter enable flag.
        /// </summary>
        public static List<CAN> inverterCommand_list { get; set; }

        // From Device

        public static List<CAN> chargerConfigurationStatus_list { get; set; }

        /// <summary>
        /// Reply rows read back from the device for configure command 2, in the same order as
        /// chargerConfigureCommand2Input_list: instance, two percentages, breaker size.
        /// </summary>
        public static List<CAN> chargerConfigureCommand2Output_list { get; set; }

        /// <summary>
        /// Charger status rows: instance, charge voltage in V, charge current in A, then operating
        /// state.
        /// </summary>
        public static List<CAN> chargerStatus_list { get; set; }

        public static List<CAN> chargerACStatus1_list { get; set; }

        /// <summary>
        /// Five rows. The last, Capacity, is the only row anywhere in this class added with
        /// Supported set to false.
        /// </summary>
        public static List<CAN> chargerACStatus2_list { get; set; }

        /// <summary>
        /// Unlike most lists here, the DC source lists start with Device Priority rather than
        /// Instance.
        /// </summary>
        public static List<CAN> DCSourceStatus1_list { get; set; }

        public static List<CAN> DCSourceStatus2_list { get; set; }

        public static List<CAN> inverterACStatus1_list { get; set; }

        /// <summary>
        /// Holds just two rows, instance and real power in W.
        /// </summary>
        public static List<CAN> inverterACStatus3_list { get; set; }

        public static List<CAN> inverterDCStatus_list { get; set; }

        public static List<CAN> inverterStatus_list { get; set; }


        public static List<CAN> inputStatusCurrent_List { get; set; }

        public static List<CAN> inputStatusPower_List { get; set; }

        public static List<CAN> outputStatusCurrent_list { get; set; }

        public static List<CAN> faultStatus_list { get; set; }

        /// <summary>
        /// A single row; its description says the product ID text has four fields separated by '*'.
        /// </summary>
        public static List<CAN> productID_list { get; set; }


        /// <summary>
        /// Window whose list boxes receive the lists. It is dereferenced with no null check during
        /// binding, so it must be assigned before addingValuesList is called.
        /// </summary>
        public static MainWindow mw { get; set; }

        /// <summary>
        /// Works in three phases: create every list, fill it, then bind it. The list boxes get
        /// plain List&lt;CAN&gt; objects, which do not implement INotifyCollectionChanged, so rows
        /// added to a list after binding may not appear until the list box is refreshed or rebound.
        /// </summary>
        public static void addingValuesList(){
            // General to charger
            chargerCommand_list = new List<CAN>();
            // Each call replaces the previous list with a fresh, empty one rather than appending
            // to it, so repeated calls do not duplicate rows.
            chargerConfigureCommand2Input_list = new List<CAN>();
            generalReset_List = new List<CAN>();

            // Inverter
            inverterCommand_list = new List<CAN>();

            // From device
            chargerConfigurationStatus_list = new List<CAN>();
            // The from-device lists are created here too, before any Add, since Add on an
            // unassigned property would throw.
            chargerConfigureCommand2Output_list = new List<CAN>();
            chargerStatus_list = new List<CAN>();
            chargerACStatus1_list = new List<CAN>();
            chargerACStatus2_list = new List<CAN>();
            DCSourceStatus1_list = new List<CAN>();
            DCSourceStatus2_list = new List<CAN>();
            inverterACStatus1_list = new List<CAN>();
            inverterACStatus3_list = new List<CAN>();
            inverterDCStatus_list = new List<CAN>();
            inverterStatus_list = new List<CAN>();
            productID_list = new List<CAN>();


            // Insertion order is display order, so in each list that has an Instance row it sits
            // at index 0.
            chargerCommand_list.Add(new CAN { Name = "Instance", Description = "For specific device if parallel system", Supported = true, Unit = " - " });
            chargerCommand_list.Add(new CAN { Name = "Status", Description = "Forward Mode Status", Supported = true, Unit = " - " });


            // The percentages here are held as Pct units; the row itself stores no value, only the
            // label shown for the signal.
            chargerConfigureCommand2Input_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            chargerConfigureCommand2Input_list.Add(new CAN { Name = "Maximun charge current as percent", Description = "Percentage Charge Rate of the Bank Size", Supported = true, Unit = " Pct " });
            chargerConfigureCommand2Input_list.Add(new CAN { Name = "Charge rate limit as percent of bank size", Description = "Percentage Charge Rate of the Bank Size", Supported = true, Unit = " Pct " });
            chargerConfigureCommand2Input_list.Add(new CAN { Name = "Shore Breaker Size", Description = "Shore breaker value, normally is the forward 'Input Over Current' value", Supported = true, Unit = " A " });


            // The three reset rows carry no unit, since each is an action rather than a measured
            // value.
            generalReset_List.Add(new CAN { Name = "Reboot", Description = "Reboot the Circuit", Supported = true, Unit = " - " });
            generalReset_List.Add(new CAN { Name = "Clear Faults", Description = "Clear the fault of circuit", Supported = true, Unit = " - " });
            generalReset_List.Add(new CAN { Name = "Reset to default settings", Description = "Reset the system parameter to default", Supported = true, Unit = " - " });

            inverterCommand_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            inverterCommand_list.Add(new CAN { Name = "Inverter Enable", Description = "Reverse Mode Status", Supported = true, Unit = " - " });


            chargerConfigurationStatus_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            chargerConfigurationStatus_list.Add(new CAN { Name = "Charging Algorithm", Description = "Forward Mode Battery Charging Algorithm", Supported = true, Unit = " - " });
            chargerConfigurationStatus_list.Add(new CAN { Name = "Battery Sensor Present", Description = "Battery temperature Sensor. Prototype will be a fix number", Supported = true, Unit = " - " });
            chargerConfigurationStatus_list.Add(new CAN { Name = "Battery Type", Description = "Battery Chemmical Type. Prototype will be a fix numbe", Supported = true, Unit = " - " });
            chargerConfigurationStatus_list.Add(new CAN { Name = "Battery Bank Size", Description = "Capacity of the Battery, Prototype will be a fix number", Supported = true, Unit = " A•h " });
            // The description states the formula shown to the user, which the code never computes;
            // taking the percents as fractions, 100 A•h, 50 Pct and 80 Pct would read as 40 A.
            chargerConfigurationStatus_list.Add(new CAN { Name = "Maximum Charging Current", Description = "Battery Size * Charge Rate Limit * Max Charge as percent", Supported = true, Unit = " A " });

            chargerConfigureCommand2Output_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            chargerConfigureCommand2Output_list.Add(new CAN { Name = "Maximum charge current as percent", Description = "Reply Command list Max Charge current as percentage", Supported = true, Unit = " Pct " });
            chargerConfigureCommand2Output_list.Add(new CAN { Name = "Charge rate limit as percent of bank size", Description = "Reply Command List Charge Rate as percentage", Supported = true, Unit = " Pct " });
            chargerConfigureCommand2Output_list.Add(new CAN { Name = "Shore Breaker Size", Description = "Reply Command List Shore Breaker Size", Supported = true, Unit = " A " });

            chargerStatus_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            chargerStatus_list.Add(new CAN { Name = "Charge Voltage", Description = "Reference voltage of the system output", Supported = true, Unit = " V " });
            chargerStatus_list.Add(new CAN { Name = "Charge Current", Description = "Rerference current of the system output", Supported = true, Unit = " A " });
            chargerStatus_list.Add(new CAN { Name = "Operating State", Description = "Specifies the state of the system", Supported = true, Unit = " - " });

            chargerACStatus1_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            // Charger AC rows describe the forward mode input side, while the inverter AC rows
            // further down describe the reverse mode output side.
            chargerACStatus1_list.Add(new CAN { Name = "RMS Voltage", Description = "Forward Mode Input Sine RMS Value", Supported = true, Unit = " V " });
            chargerACStatus1_list.Add(new CAN { Name = "RMS Current", Description = "Forward Mode Input Sine RMS Current", Supported = true, Unit = " A " });
            chargerACStatus1_list.Add(new CAN { Name = "Frequency", Description = "Forward Mode Input Sine Frequency", Supported = true, Unit = " Hz " });

            chargerACStatus2_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            chargerACStatus2_list.Add(new CAN { Name = "Peak Voltage", Description = "Input Sine peak Voltage", Supported = true, Unit = " - " });
            chargerACStatus2_list.Add(new CAN { Name = "Peak Current", Description = "Input Sine Peak Current", Supported = true, Unit = " - " });
            chargerACStatus2_list.Add(new CAN { Name = "Ground Current", Description = "Input Sine Ground Current", Supported = true, Unit = " - " });
            // Supported is false here, and its description ties its value to the shore breaker
            // size row.
            chargerACStatus2_list.Add(new CAN { Name = "Capacity", Description = "Same Value as Shore Breaker Size", Supported = false, Unit = " - " });

            // Device Priority takes the first position in both DC source lists.
            DCSourceStatus1_list.Add(new CAN { Name = "Device Priority", Description = "Type of the system", Supported = true, Unit = " - " });
            DCSourceStatus1_list.Add(new CAN { Name = "DC Voltage", Description = "Battery Side Voltage", Supported = true, Unit = " - " });
            DCSourceStatus1_list.Add(new CAN { Name = "DC Current", Description = "Battery Side Current", Supported = true, Unit = " - " });

            DCSourceStatus2_list.Add(new CAN { Name = "Device Priority", Description = "Type of the system", Supported = true, Unit = " - " });
            DCSourceStatus2_list.Add(new CAN { Name = "Source Temperature", Description = "Highest Temperature of the system", Supported = true, Unit = " - " });

            inverterACStatus1_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            // Same three measurements as chargerACStatus1_list, with the same units, but for
            // reverse mode output.
            inverterACStatus1_list.Add(new CAN { Name = "RMS Voltage", Description = "Reverse Mode Output Sine RMS Voltage", Supported = true, Unit = " V " });
            inverterACStatus1_list.Add(new CAN { Name = "RMS Current", Description = "Reverse Mode Output Sine RMS Current", Supported = true, Unit = " A " });
            inverterACStatus1_list.Add(new CAN { Name = "Frequency", Description = "Reverse Mode Output Sine Frequency", Supported = true, Unit = " Hz " });

            inverterACStatus3_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            inverterACStatus3_list.Add(new CAN { Name = "Real Power", Description = "Reverse Output Sine Real Power", Supported = true, Unit = " W " });

            inverterDCStatus_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            // The battery side readings carry V and A units here, whereas the DC source rows above
            // use " - ".
            inverterDCStatus_list.Add(new CAN { Name = "DC Voltage", Description = "Battery Side DC Voltage", Supported = true, Unit = " V " });
            inverterDCStatus_list.Add(new CAN { Name = "DC Amperage", Description = "Battery Side DC Current", Supported = true, Unit = " A " });

            inverterStatus_list.Add(new CAN { Name = "Instance", Description = "No description", Supported = true, Unit = " - " });
            inverterStatus_list.Add(new CAN { Name = "Status", Description = "Reverse Mode Current Status", Supported = true, Unit = " - " });

            // Only one row is added, so the product ID list box shows a single entry.
            productID_list.Add(new CAN { Name = "Product ID", Description = "text with four field. Delimited By '*'", Supported = true, Unit = " - " });







            // Bind to the List View, and doing UI update

            // For To Command
            mw.ChargerCommandListBox.ItemsSource = chargerCommand_list;
            // Binding happens only after every Add above, so each list box receives a list that is
            // already full.
            mw.ChargerConfigureCommand2ListBox.ItemsSource = chargerConfigureCommand2Input_list;
            // The general reset rows go to their own list box, next to the charger and inverter
            // command boxes.
            mw.generalResetListBox.ItemsSource = generalReset_List;
            mw.inverterCommandListBox.ItemsSource = inverterCommand_list;

            // From Device
            mw.ChargerConfigurationStatusListBox.ItemsSource = chargerConfigurationStatus_list;
            // The list box name on MainWindow is used exactly as it is spelled there, and differs
            // from the list's own name.
            mw.ChargerConfigurationStats2Output_ListBox.ItemsSource = chargerConfigureCommand2Output_list;
            mw.ChargerStatus_ListBox.ItemsSource = chargerStatus_list;
            mw.ChargerACStatus1_ListBox.ItemsSource = chargerACStatus1_list;
            mw.ChargerACStatus2_ListBox.ItemsSource = chargerACStatus2_list;
            // The two DC source lists go to separate list boxes, one per status message.
            mw.DCSourceStatus1_ListBox.ItemsSource = DCSourceStatus1_list;
            mw.DCSourceStatus2_ListBox.ItemsSource = DCSourceStatus2_list;
            mw.InverterACStatus1_ListBox.ItemsSource = inverterACStatus1_list;
            mw.InverterACStatus3_ListBox.ItemsSource = inverterACStatus3_list;
            mw.InverterDCStatus_ListBox.ItemsSource = inverterDCStatus_list;
            mw.InverterStatus_ListBox.ItemsSource = inverterStatus_list;
            // The last binding; once it runs, all sixteen lists are on screen, and the four input
            // and output status and fault properties are not bound by this method.
            mw.ProductIDListBox.ItemsSource = productID_list;
        }

    }
}
