/*
 * Runs a serial link to a device. The user picks a port and presses Read or Write. The window then
 * builds hex command strings, encodes each one to bytes with a trailing XOR checksum, sends them
 * and decodes the replies into InitConfig lists shown in ListBoxes. The button handlers set
 * portOpen plus flagRead or flagWrite, then run configComPort on a Task. configComPort opens
 * comPort, lets readSingleTest or writeTest build single-item lists, and starts one worker thread:
 * ReadAll, ReadSingle, WriteAll or writeSingle. Workers touch controls only through
 * Dispatcher.Invoke, and on their normal path they close comPort and clear portOpen. ListBox
 * selection handlers choose which single frame a Read sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BelviVio.Conf_Init_GUI;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace BelviVio
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Raised only through NotifyPropertyChanged; the three wrapper properties below raise it
        /// after they store a new value, so a handler always reads the updated one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Notify change Prop
        /// <summary>
        /// Passes this window as sender. With no handler attached the call is skipped, so the
        /// constructor can set listPorts before anything subscribes and nothing is raised.
        /// </summary>
        public void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Port names found by ShowPort. Replacing the whole list notifies under the name
        /// "ListPorts". The in-place Add and Clear calls made by ShowPort and by the ComboBox
        /// handler raise nothing.
        /// </summary>
        public List<string> listPorts
        {
            get { return _listPorts; }
            set
            {
                _listPorts = value;
                NotifyPropertyChanged("ListPorts");
            }
        }

        /// <summary>
        /// Wrapper over _chargerACStatus1_list whose setter notifies under its own property name;
        /// it follows the same pattern as listPorts.
        /// </summary>
        public List<string> ChargerACStatus1
        {
            get { return _chargerACStatus1_list; }
            set
            {
                _chargerACStatus1_list = value;
                NotifyPropertyChanged("ChargerACStatus1");
            }
        }

        public ICollectionView FilterGeneralList_List
        {
            get { return _filterGeneralList_list; }
            set
            {
                _filterGeneralList_list = value;
                NotifyPropertyChanged("FilterGeneralList_List");
            }
        }
        #endregion

        #region baseValues
        /// <summary>
        /// One port shared by every worker thread and by the static helpers. initCOM replaces it
        /// with a new, unopened SerialPort on each configComPort call that finds ports.
        /// configComPort opens it, and the worker that runs closes it when its exchange ends.
        /// </summary>
        private static SerialPort comPort;
        /// <summary>
        /// Prefix of the charger command frames; the charger command templates below start with the
        /// same six characters before "address".
        /// </summary>
        private const string chargerCommand = "1DFFC5";
        /// <summary>
        /// Six-hex-character prefix that writeTest joins with the two-digit address and eight data
        /// digits; once encoded it becomes the first three bytes of a 16-character frame.
        /// </summary>
        private const string ChargerConfigureCommand2 = "1DFF96";
        /// <summary>
        /// Shared prefix for all three reset fields. writeTest uses it for reboot, clear faults and
        /// reset to default, which differ only in the four digits after the address.
        /// </summary>
        private const string rebootGeneralReset = "1D7F00";
        private const string inverterCommand = "1DFFD3";
        private const string inputVoltage_Current_Part1 = "1CF400";
        private const string inputVoltage_Current_Part2 = "53FF";
        /// <summary>
        /// Busy flag for the port. The Read and Write handlers start configComPort only while it is
        /// false, and they set it to true first. Workers and failure paths set it back to false, so
        /// a click during an exchange does nothing.
        /// </summary>
        private static bool portOpen = false;
        /// <summary>
        /// Set to true whenever configComPort starts a worker thread, and to false on the paths
        /// where the board gave no response.
        /// </summary>
        private static bool _continue = false;
        private List<string> _listPorts;
        private List<string> _chargerACStatus1_list;
        private ICollectionView _filterGeneralList_list;
        /// <summary>
        /// Frames built by writeTest for the fields the user filled in; configComPort hands this
        /// list to writeSingle.
        /// </summary>
        private List<string> singleList;
        /// <summary>
        /// Holds the one read frame that readSingleTest builds for the ListBox pick; configComPort
        /// passes it to ReadSingle.
        /// </summary>
        private List<string> readSingleList;
        /// <summary>
        /// Source address as two uppercase hex digits, written by writeTest and readSingleTest.
        /// Textbox 10 gives "0A" and 255 gives "FF". Frames replace the word "address" in a
        /// template with it, or append it after a prefix.
        /// </summary>
        private string defaultAddress = "";
        /// <summary>
        /// True once the textbox held a number from 0 to 255; configComPort needs it before it
        /// takes the single read or single write path. Only an out-of-range address clears it.
        /// </summary>
        private bool flagAddress = false;
        /// <summary>
        /// Last text taken by DataReceived; the error paths of the workers reset it to empty.
        /// </summary>
        private string message_send;
        /// <summary>
        /// The item and ListBox last picked in any of the frame ListBoxes. The selection handlers
        /// compare a new sender with Items, so that a pick in another list clears the old list's
        /// selection and every read flag.
        /// </summary>
        private object selectedItem;
        private ListBox Items;
        /// <summary>
        /// Worker threads started by configComPort. Each runs one exchange and ends, and a new
        /// Thread object is created for the next request.
        /// </summary>
        private Thread readThread = null;
        private Thread writeThread = null;
        #endregion

        #region commandsAddress
        //CHARGER COMMAND
        private string instance0_ChargerCommand = "1DFFC5address00000000";
        private string instanceAll_result_ChargerCommand = "FA0000";
        private string instanceAll_ChargerCommand = "1DFFC5";
        /// <summary>
        /// Templates hold the word "address", which is replaced by two hex digits. With address 10,
        /// "1DFFC5address00000000" becomes "1DFFC50A00000000": 16 hex characters, or eight bytes
        /// once encoded. WriteAll sends the instance and status templates as defaults.
        /// </summary>
        private string status0_ChargerCommand = "1DFFC5address00000000";
        private string status1_ChargerCommand = "1DFFC5address00100000";
        private string status2_ChargerCommand = "1DFFC5address00400000";
        //CHARGER CONFIGURE COMMAND 2
        private string chargerConfigureCommand2_instance0 = "1DFF96address00000000";
        /// <summary>
        /// Configure command 2 defaults for WriteAll. Maximum, charge and shore each set one data
        /// byte and leave the rest at zero; instance0 is all zeros. Each is 16 characters after the
        /// address is filled in.
        /// </summary>
        private string chargerConfigureCommand2_maximum = "1DFF96address000A0000";
        private string chargerConfigureCommand2_charge = "1DFF96address00000F00";
        private string chargerConfigureCommand2_shore = "1DFF96address00000009";
        /// <summary>
        /// Fill strings that writeTest appends after a field's value, so that every configure
        /// command 2 frame has 16 hex characters: prefix 6, address 2, then 8 data digits. The
        /// instance path adds "00" or the instance byte, then these six zeros.
        /// </summary>
        private string instanceNoValue_ChargerConfigureCommand2 = "000000";
        private string instanceYesValue_ChargerConfigureCommand2 = "000000";
        /// <summary>
        /// MaximumCharger and chargeRateLimit pad the frames after the maximum-current byte and the
        /// charge-rate byte, keeping those frames at the same 16-character length.
        /// </summary>
        private string MaximumCharger = "0000";
        private string chargeRateLimit = "00";
        private string ShoreBreakerSize = "000000";
        //RESET COMMAND
        private string reboot0_generalReset = "1D7F00address0000";
        /// <summary>
        /// Reset templates give 12 hex characters once the address is filled in: prefix, address,
        /// then four digits. WriteAll sends all three.
        /// </summary>
        private string clearFaults0_generalReset = "1D7F00address0400";
        private string resetDefault_generalReset = "1D7F00address2000";
        /// <summary>
        /// Four-digit values that writeTest appends after the reset prefix and address, chosen by
        /// whether the user picked 1 or 0 for each reset field.
        /// </summary>
        private string rebootNo_generalReset = "0000";
        private string rebootYes_generalReset = "4000";
        private string clearFaultsNo_generalReset = "0000";
        private string clearFaultsYes_generalReset = "1000";
        private string defaultSett_No_generalReset = "0000";
        private string defaultSett_Yes_generalReset = "0400";
        //INVERTER COMMAND
        private string instance0InverterCommand = "1DFFD3address0000";
        /// <summary>
        /// Inverter templates for WriteAll: "1DFFD3address0000" and "1DFFD3address0001" give 12 hex
        /// characters after substitution.
        /// </summary>
        private string inverterEnable0 = "1DFFD3address0001";
        private string instanceInverterCommand0 = "0000";
        private string instanceInverterCommand = "F300";
        /// <summary>
        /// Four-digit enable values that writeTest places after the address, followed by "0000",
        /// for 16 characters in all.
        /// </summary>
        private string inverterEnableOffInverterCommand = "0000";
        private string inverterEnableOnInverterCommand = "0001";
        //READ
        private string chargerACSta1 = "1CF400address53FF";
        /// <summary>
        /// Read request templates, each 14 hex characters after substitution (productID gives 12).
        /// ReadAll sends all twelve in this order. readSingleTest sends the one that matches the
        /// read flag that is set.
        /// </summary>
        private string chargerConfigurationStatus = "1CEAFFaddress01FFC6";
        private string chargerConfigurationStatus2 = "1CEAFFaddress01FF96";
        private string chargerStatus = "1CEAFFaddress01FFC7";
        private string chargerACStatus1 = "1CEAFFaddress01FFCA";
        private string chargerACStatus2 = "1CEAFFaddress01FFC9";
        private string dcSourceStatus1 = "1CEAFFaddress01FFFD";
        private string dcSourceStatus2 = "1CEAFFaddress01FFFC";
        private string inverterACStatus1 = "1CEAFFaddress01FFD7";
        private string inverterACStatus3 = "1CEAFFaddress01FFD5";
        private string inverterDCStatus = "1CEAFFaddress01FEE8";
        private string inverterStatus = "1CEAFFaddress01FFD4";
        private string productID = "1CEAFFaddressFEEB";
        #endregion

        /// <summary>
        /// Runs on the UI thread, so the Dispatcher.Invoke below executes at once. The window
        /// registers itself in InitConfig.mw before InitConfig.addingValuesList runs at the end.
        /// </summary>
        public MainWindow()
        {
            // Created before InitializeComponent, so ShowPort always has a list to append to,
            // whichever handler calls it first.
            listPorts = new List<string>();
            InitializeComponent();
            BelviVio.Conf_Init_GUI.InitConfig.mw = this;
            // Starts in the input-tab state, which matches what TabControl_SelectionChanged sets
            // when the input tab is selected.
            flagTabSelectednput = true;
            flagTabSelecteOutput = false;
            // The interval box stays disabled until the Autorun checkbox is checked. Its
            // SelectedIndex stays -1 until then, which the read workers take to mean a single
            // pass.
            this.Dispatcher.Invoke(() =>
            {
                Autorun_combobox.IsEnabled = false;
            });
            BelviVio.Conf_Init_GUI.InitConfig.addingValuesList();
        }

        #region testDatareceived
        //Show the request from PP
        private void DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // Logs whatever text is already buffered; ReadExisting returns without waiting for
            // more, and each call overwrites message_send.
            SerialPort sp = (SerialPort)sender;
            message_send = sp.ReadExisting();

            Console.WriteLine(message_send);
        }
        #endregion

        #region Startup of programm
        //Initialized main window
        private void Window_Initialized(object sender, EventArgs e)
        {
            // Fills the port ComboBox once at startup. ShowPort appends to listPorts and the loop
            // copies the names in the same order, so a ComboBox index is also an index into
            // listPorts.
            ShowPort(listPorts);
            foreach (string str in listPorts)
            {
                COMMport_checkBox.Items.Add(str);
            }
        }

        //Clear the COM port when clicking in combobox
        private void COMMport_checkBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Rescans the ports each time the ComboBox is pressed, so a newly attached adapter
            // appears. listPorts is cleared first because ShowPort only appends.
            listPorts.Clear();
            ShowPort(listPorts);
            // Clearing Items also drops the current selection. If the user picks nothing
            // afterwards, configComPort falls back to index 0.
            COMMport_checkBox.Items.Clear();
            foreach (string str in listPorts)
            {
                COMMport_checkBox.Items.Add(str);
            }
        }

        //Clicking in input output tab
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Swaps the input and output panels. SelectionChanged also bubbles up from the
            // ListBoxes and ComboBoxes inside the tabs, so the state is taken from IsSelected
            // rather than from the event source; repeated calls just apply the same visibility
            // again.
            if(Input_Tab.IsSelected)
            {
                Scroll_Input.Visibility = Visibility.Visible;
                Scroll_Output.Visibility = Visibility.Hidden;
                flagTabSelectednput = true;
                flagTabSelecteOutput = false;
            }

            if(Output_Tab.IsSelected)
            {
                Scroll_Input.Visibility = Visibility.Hidden;
                Scroll_Output.Visibility = Visibility.Visible;
                flagTabSelectednput = false;
                flagTabSelecteOutput = true;
            }
        }
        #endregion

        #region Autorun
        //Check box of autorun read
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and comparing it with true treats the indeterminate
            // null as unchecked. Read_Button_Click and Write_Option_Click read the enabled box's
            // index to set durationAutorun.
            if(Autorun_checkbox.IsChecked == true)
            {
                this.Dispatcher.Invoke(() =>
                {
                    Autorun_combobox.IsEnabled = true;
                });
            }
        }

        private void Autorun_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Autorun_checkbox.IsChecked == false)
            {
                this.Dispatcher.Invoke(() =>
                {
                    Autorun_combobox.IsEnabled = false;
                    // Setting -1 also matters to the workers: ReadAll and ReadSingle read this
                    // index and, at -1, do one pass instead of repeating for durationAutorun
                    // seconds.
                    Autorun_combobox.SelectedIndex = -1;
                });
            }
        }
        #endregion

        #region Adapter selection
        //Selection of adapters
        private void Mps_Usb_CAN_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            // mps_CAN_check decides the framing. When it is true, every frame built by writeTest,
            // readSingleTest, ReadAll and WriteAll is wrapped in firstPartFrame and
            // finalPartFrame, and WriteAll reads a fixed 20-byte reply.
            if (Mps_Usb_CAN_checkbox.IsChecked == false)
            {
                this.Dispatcher.Invoke(() =>
                {
                    mps_CAN_check = false;
                });
            }
        }

        /// <summary>
        /// The handler runs on the UI thread, so the Invoke only runs the assignment in place; the
        /// flag is read later by whichever worker builds frames.
        /// </summary>
        private void Mps_Usb_CAN_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            if (Mps_Usb_CAN_checkbox.IsChecked == true)
            {
                this.Dispatcher.Invoke(() =>
                {
                    mps_CAN_check = true;
                });
            }
        }
        #endregion

        #region Comport
        //Initialize COM port
        public static void initCOM(string port, int baudrate, Parity parity, StopBits stopbits, int databits)
        {
            // Builds a new, closed port with the given settings and stores it in the shared static
            // field. Opening the port and setting its timeouts are left to configComPort.
            comPort = new SerialPort();
            comPort.PortName = port;
            comPort.BaudRate = baudrate;
            comPort.Parity = parity;
            comPort.StopBits = stopbits;
            comPort.DataBits = databits;
        }

        //Config asynchronous task for configure COM port
        public async Task<bool> configComPort()
        {
            // Runs on a thread-pool thread, started by Task.Run from the button handlers. Order:
            // pick the port, set the timeouts, open the port, let readSingleTest or writeTest
            // build their list and set flagAddress and singleWrite, then start at most one worker
            // according to the flags. Any exception on the way lands in the catch.
            try
            {
                if (listPorts.Count != 0)
                {
                    // The ComboBox belongs to the UI thread, so it is read through Invoke, which
                    // blocks this thread until the delegate has run.
                    this.Dispatcher.Invoke(() =>
                    {
                        if (COMMport_checkBox.SelectedIndex == -1)
                        {
                            // With nothing selected, the assignment inside the index both selects
                            // the first port in the ComboBox and yields 0, so the first listed
                            // port is used.
                            initCOM(listPorts[COMMport_checkBox.SelectedIndex = 0], 576000, Parity.None, StopBits.One, 8);
                        }
                        else
                        {
                            // SelectedIndex indexes listPorts directly. This holds because the
                            // ComboBox was filled from listPorts in the same order and ShowPort
                            // appends only at the end.
                            initCOM(listPorts[COMMport_checkBox.SelectedIndex], 576000, Parity.None, StopBits.One, 8);
                        }
                    });
                        
                }
                else
                {
                    Console.WriteLine("Not ports connected");
                }

                // Timeouts are in milliseconds. A Read that gets no byte within 5000 ms, or a
                // Write stuck for 3000 ms, throws TimeoutException, which the workers catch.
                comPort.ReadTimeout = 5000;
                comPort.WriteTimeout = 3000;
                // Open throws when the name is not a port on this machine or another program holds
                // it. The exception ends in the catch below with portOpen cleared.
                comPort.Open();

                // The request list is built before a thread is chosen, because these calls set
                // flagAddress, singleWrite and the lists that the branches below test. Read is
                // tested first.
                if(flagRead)
                {
                    readSingleTest();
                }
                else if(flagWrite)
                {
                    writeTest();
                }

                // Branch order matters. A write with no filled-in fields (singleWrite false) sends
                // the WriteAll defaults. A read with a ListBox pick and a valid address goes to
                // ReadSingle. A write with fields and a valid address goes to writeSingle. Any
                // other read, including a pick with a bad address, falls through to ReadAll. Each
                // branch clears its flags so the next click starts fresh.
                if (flagWrite == true && singleWrite == false)
                {
                    // WriteAll builds its own frames from the templates, so this path does not use
                    // singleList.
                    writeThread = new Thread(WriteAll);
                    writeThread.Start();

                    _continue = true;
                    flagWrite = false;
                }
                else if (flagRead == true && singleRead == true && flagAddress == true)
                {
                    // The lambda reads readSingleList and durationAutorun when the thread runs
                    // them, after readSingleTest has filled the list.
                    readThread = new Thread(()=>ReadSingle(readSingleList, durationAutorun));
                    readThread.Start();

                    _continue = true;
                    singleRead = false;
                    flagRead = false;
                }
                else if(flagWrite == true && singleWrite == true && flagAddress == true)
                {
                    // writeSingle gets the list that writeTest has just built; the flags are
                    // cleared right after the start, and the thread keeps its own reference to the
                    // list.
                    writeThread = new Thread(()=>writeSingle(singleList));
                    writeThread.Start();

                    _continue = true;
                    flagWrite = false;
                    singleWrite = false;
                }
                else if(flagRead == true)
                {
                    // ReadAll builds and sends all twelve read frames itself; readSingleList plays
                    // no part on this path.
                    readThread = new Thread(ReadAll);
                    readThread.Start();

                    _continue = true;
                    flagRead = false;
                }

                // Returns true whether or not a branch started a worker, for example after
                // writeTest rejected the address and cleared flagWrite.
                return true;
            }
            catch (Exception ex)
            {
                // Reached when opening or list building throws. Examples: a port held elsewhere; a
                // non-numeric address, where int.Parse throws inside Dispatcher.Invoke and Invoke
                // rethrows on this thread; or a non-numeric field value. Clearing portOpen lets
                // the buttons start a new attempt.
                Console.WriteLine("Not ports selected");
                Console.WriteLine(ex);
                portOpen = false;
                // The failed click's request is dropped, so the next click does not take it.
                flagRead = false;
                flagWrite = false;
                comPort.Close();
                return false;
            }
        }
        #endregion

        #region Com Port and Uart
        //Show ports connected
        public static List<string> ShowPort(List<string> listPort)
        {
            // Static, so it needs no window instance. It appends every name returned by
            // SerialPort.GetPortNames to the list passed in and returns that same list. It never
            // clears the list, so a second call without Clear repeats the names at the end and
            // leaves the earlier indexes unchanged.
            Console.WriteLine("Port availables");
            string[] port = SerialPort.GetPortNames();
            if (port.Length == 0)
            {
                // With no ports it shows a message box, adds nothing, and the caller gets the list
                // back unchanged.
                MessageBox.Show("Not ports connected");
            }
            else
            {
                foreach (string pot in port)
                {
                    Console.WriteLine("-> {0}", pot);
                    listPort.Add(pot);
                }
            }
            return listPort;
        }
        #endregion

        #region WRITE ALL
        //Write command test
        public void writeTest()
        {
            // Runs on configComPort's thread and turns the filled-in fields of the InitConfig
            // write lists into frames in singleList. Each field is looked up by its exact Name,
            // and an empty or null value adds nothing. singleWrite becomes true once any frame is
            // added, which makes configComPort pick writeSingle over WriteAll.
            this.Dispatcher.Invoke(() =>
             {
                 // The literal "0" skips parsing and gives "00". Other spellings of zero, such as
                 // "00", go through int.Parse and also give "00".
                 if (SourceAddress_textbox.Text == "0")
                 {
                     defaultAddress = "00";
                     flagAddress = true;
                 }
                 else
                 {
                     // int.Parse throws FormatException for empty or non-numeric text. Inside
                     // Dispatcher.Invoke the exception is rethrown on the calling thread and ends
                     // in configComPort's catch.
                     int addressToHex = int.Parse(SourceAddress_textbox.Text);
                     if (addressToHex >= 0 && addressToHex <= 255)
                     {
                         // X2 gives two uppercase hex digits with a leading zero, e.g. 10 gives
                         // "0A", so every frame keeps its length.
                         defaultAddress = addressToHex.ToString("X2");
                         flagAddress = true;
                     }
                     else
                     {
                         // An address outside 0..255 closes the port and frees the buttons here.
                         // The sections below still build frames into singleList, but
                         // configComPort starts no worker with them because flagWrite is now
                         // false.
                         MessageBox.Show("ADDRESS INCORRECT(0 to 255)");
                         flagAddress = false;
                         // Nothing is written, so a later Read does not take this write.
                         flagWrite = false;
                         portOpen = false;
                         comPort.Close();
                     }
                 }
             });

            // A new list on each call, so frames from an earlier write are never sent again.
            singleList = new List<string>();
            singleWrite = false;

            #region CHARGER COMMAND
            // Charger command instance: "0" or "00" uses the instance-0 template, while 1..250 is
            // sent as two hex digits followed by "000000". With address "0A" and instance 5 the
            // frame is "1DFFC5" + "0A" + "05" + "000000" = "1DFFC50A05000000". Other numbers add
            // nothing and show no message.
            if (InitConfig.chargerCommand_list.Any(o => o.Name == "Instance"))
            {
                var instanceChargerCommand = InitConfig.chargerCommand_list.First(o => o.Name == "Instance");

                // A field counts as empty when its Value is null or its text is empty. The saved
                // strings are then cleared and no frame is added.
                if (instanceChargerCommand.Value == null || instanceChargerCommand.Value.ToString() == "")
                {
                    singleChargerCommand = "";
                    stringChargerCommand = "";
                }
                else
                {
                    singleChargerCommand = instanceChargerCommand.Value.ToString();
                    // Only the exact texts "0" and "00" take this path. "000" goes to int.Parse,
                    // gives 0, falls outside 1..250 and adds nothing.
                    if (singleChargerCommand == "0" || singleChargerCommand == "00")
                    {
                        // With the adapter box ticked, the frame is wrapped: "AA0000" + 16
                        // characters + "000001AB" = 30 hex characters, so writeSingle sends 15
                        // data bytes plus the checksum.
                        if (mps_CAN_check == true)
                        {
                            stringChargerCommand = firstPartFrame + instance0_ChargerCommand.Replace("address", defaultAddress) + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringChargerCommand);
                        }
                        else
                        {
                            stringChargerCommand = instance0_ChargerCommand.Replace("address", defaultAddress);
                            singleWrite = true;
                            singleList.Add(stringChargerCommand);
                        }
                        
                    }
                    
                    else
                    {
                        // Non-numeric text throws here and ends the whole of writeTest in
                        // configComPort's catch, so frames from earlier fields are not sent
                        // either.
                        int otherInstance = int.Parse(singleChargerCommand);
                        if (otherInstance >= 1 && otherInstance <= 250)
                        {
                            if (mps_CAN_check == true)
                            {
                                stringChargerCommand = firstPartFrame + instanceAll_ChargerCommand + defaultAddress + otherInstance.ToString("X2") + "000000" + finalPartFrame;
                                singleWrite = true;
                                singleList.Add(stringChargerCommand);
                            }
                            else
                            {
                                stringChargerCommand = instanceAll_ChargerCommand + defaultAddress + otherInstance.ToString("X2") + "000000";
                                singleWrite = true;
                                singleList.Add(stringChargerCommand);
                            }
                            
                        }
                    }
                }
                
            }

            // Status accepts 0, 1 or 2, with or without a leading zero, and picks one of three
            // fixed templates with the address filled in; any other text adds nothing.
            if (InitConfig.chargerCommand_list.Any(o => o.Name == "Status"))
            {
                var statusChargerCommand = InitConfig.chargerCommand_list.First(o => o.Name == "Status");

                if (statusChargerCommand.Value == null || statusChargerCommand.Value.ToString() == "")
                {
                    stringStatusChargerCommand = "";
                    singleStatusChargerCommand = "";
                }
                else
                {
                    singleStatusChargerCommand = statusChargerCommand.Value.ToString();
                    if (singleStatusChargerCommand == "0" || singleStatusChargerCommand == "00")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringStatusChargerCommand = firstPartFrame + status0_ChargerCommand.Replace("address", defaultAddress) + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringStatusChargerCommand);
                        }
                        else
                        {
                            stringStatusChargerCommand = status0_ChargerCommand.Replace("address", defaultAddress);
                            singleWrite = true;
                            singleList.Add(stringStatusChargerCommand);
                        }
                    }
                        
                    else if (singleStatusChargerCommand == "1" || singleStatusChargerCommand == "01")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringStatusChargerCommand = firstPartFrame + status1_ChargerCommand.Replace("address", defaultAddress) + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringStatusChargerCommand);
                        }
                        else
                        {
                            stringStatusChargerCommand = status1_ChargerCommand.Replace("address", defaultAddress);
                            singleWrite = true;
                            singleList.Add(stringStatusChargerCommand);
                        }
                    }
                        
                    else if (singleStatusChargerCommand == "2" || singleStatusChargerCommand == "02")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringStatusChargerCommand = firstPartFrame + status2_ChargerCommand.Replace("address", defaultAddress) + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringStatusChargerCommand);
                        }
                        else
                        {
                            stringStatusChargerCommand = status2_ChargerCommand.Replace("address", defaultAddress);
                            singleWrite = true;
                            singleList.Add(stringStatusChargerCommand);
                        }
                    }
                        
                }
            }
            #endregion

            #region CHARGER CONFIGURE COMMAND 2
            // Configure command 2 instance: 0 sends "00" plus six zeros; 1..250 sends the number
            // as hex plus six zeros; other numbers show a range message and add nothing.
            if (InitConfig.chargerConfigureCommand2Input_list.Any(o => o.Name == "Instance"))
            {
                var chargerConfigure2Instance = InitConfig.chargerConfigureCommand2Input_list.First(o => o.Name == "Instance");
                
                if (chargerConfigure2Instance.Value == null || chargerConfigure2Instance.Value.ToString() == "")
                {
                    singleInstanceChargerConfigureCommand2 = "";
                    stringInstanceChargerConfigureCommand2 = "";
                }
                else
                {
                    singleInstanceChargerConfigureCommand2 = chargerConfigure2Instance.Value.ToString();
                    if (singleInstanceChargerConfigureCommand2 == "0" || singleInstanceChargerConfigureCommand2 == "00")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringInstanceChargerConfigureCommand2 = firstPartFrame + ChargerConfigureCommand2 + defaultAddress + "00" + instanceNoValue_ChargerConfigureCommand2 + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringInstanceChargerConfigureCommand2);
                        }
                        else
                        {
                            stringInstanceChargerConfigureCommand2 = ChargerConfigureCommand2 + defaultAddress + "00" + instanceNoValue_ChargerConfigureCommand2;
                            singleWrite = true;
                            singleList.Add(stringInstanceChargerConfigureCommand2);
                        }
                        
                    }
                        
                    else
                    {
                        // Non-numeric text throws and ends writeTest, as it does for the charger
                        // instance.
                        int otherInstanceChargerConfigureCommand2 = int.Parse(singleInstanceChargerConfigureCommand2);
                        if (otherInstanceChargerConfigureCommand2 >= 1 && otherInstanceChargerConfigureCommand2 <= 250)
                        {
                            if (mps_CAN_check == true)
                            {
                                stringInstanceChargerConfigureCommand2 = firstPartFrame + ChargerConfigureCommand2 + defaultAddress + otherInstanceChargerConfigureCommand2.ToString("X2") + instanceYesValue_ChargerConfigureCommand2 + finalPartFrame;
                                singleWrite = true;
                                singleList.Add(stringInstanceChargerConfigureCommand2);
                            }
                            else
                            {
                                stringInstanceChargerConfigureCommand2 = ChargerConfigureCommand2 + defaultAddress + otherInstanceChargerConfigureCommand2.ToString("X2") + instanceYesValue_ChargerConfigureCommand2;
                                singleWrite = true;
                                singleList.Add(stringInstanceChargerConfigureCommand2);
                            }
                        }
                        else
                        {
                            // The message box is shown on this worker thread and blocks writeTest
                            // until it is closed; building then goes on with the next field.
                            MessageBox.Show("VALUE IS INCORRECT. " + "'1 to 250(DECIMAL)'");
                        }
                    }
                }
            }

            // The lookup text must equal the item's Name in InitConfig exactly, spelling included,
            // or the whole block is skipped.
            if (InitConfig.chargerConfigureCommand2Input_list.Any(o => o.Name == "Maximun charge current as percent"))
            {
                var maxChargerConfigure2 = InitConfig.chargerConfigureCommand2Input_list.First(o => o.Name == "Maximun charge current as percent");

                if (maxChargerConfigure2.Value == null || maxChargerConfigure2.Value.ToString() == "")
                {
                    singleMaximumChargerConfigureCommand2 = "";
                    stringMaximumChargerConfigureCommand2 = "";
                }
                else
                {
                    singleMaximumChargerConfigureCommand2 = maxChargerConfigure2.Value.ToString();
                    // Percent input 0..125 is sent in steps of 0.5 percent as one hex byte, e.g.
                    // 75 gives 150, which is "96".
                    double maxChargerConfigureToDecimal = int.Parse(singleMaximumChargerConfigureCommand2);
                    // Frame layout: prefix, address, "00", the scaled byte, then MaximumCharger's
                    // "0000". For 125: 125 / 0.5 = 250, hex "FA", giving "1DFF96" + address +
                    // "00FA0000". Values such as "75.5" are rejected, because int.Parse throws on
                    // them.
                    if (maxChargerConfigureToDecimal >= 0 && maxChargerConfigureToDecimal <= 125)
                    {
                        double multByAmper = 0.5;
                        maxChargerConfigureToDecimal = maxChargerConfigureToDecimal / multByAmper;
                        int maxChargerConfigureToDecimalToHex = 0;
                        maxChargerConfigureToDecimalToHex = (int)maxChargerConfigureToDecimal;
                        if (mps_CAN_check == true)
                        {
                            stringMaximumChargerConfigureCommand2 = firstPartFrame + ChargerConfigureCommand2 + defaultAddress + "00" + maxChargerConfigureToDecimalToHex.ToString("X2") + MaximumCharger + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringMaximumChargerConfigureCommand2);
                        }
                        else
                        {
                            stringMaximumChargerConfigureCommand2 = ChargerConfigureCommand2 + defaultAddress + "00" + maxChargerConfigureToDecimalToHex.ToString("X2") + MaximumCharger;
                            singleWrite = true;
                            singleList.Add(stringMaximumChargerConfigureCommand2);
                        }
                        
                    }
                    else
                    {
                        MessageBox.Show("VALUE IS INCORRECT. " + "'0 to 125(DECIMAL)'");
                    }
                }
            }

            if (InitConfig.chargerConfigureCommand2Input_list.Any(o => o.Name == "Charge rate limit as percent of bank size"))
            {
                var chargerRateConfigure2 = InitConfig.chargerConfigureCommand2Input_list.First(o => o.Name == "Charge rate limit as percent of bank size");

                if (chargerRateConfigure2.Value == null || chargerRateConfigure2.Value.ToString() == "")
                {
                    singleChargeRateConfigureCommand2 = "";
                    stringChargeRateConfigureCommand2 = "";
                }
                else
                {
                    singleChargeRateConfigureCommand2 = chargerRateConfigure2.Value.ToString();
                    // Same rule as the maximum current: 0..125 in steps of 0.5 percent. The byte
                    // goes into the third data position, after "0000".
                    double chargeRateLimitToDecimal = int.Parse(singleChargeRateConfigureCommand2);
                    // Example: 50 becomes 100, hex "64", so address "0A" gives "1DFF960A00006400".
                    if (chargeRateLimitToDecimal >= 0 && chargeRateLimitToDecimal <= 125)
                    {
                        double multByAmper = 0.5;
                        chargeRateLimitToDecimal = chargeRateLimitToDecimal / multByAmper;
                        // The cast drops any fraction, but the input was parsed as a whole number,
                        // so the doubled value is already whole.
                        int chargeRateLimitToDecimalToHex = (int)chargeRateLimitToDecimal;
                        if (mps_CAN_check == true)
                        {
                            stringChargeRateConfigureCommand2 = firstPartFrame + ChargerConfigureCommand2 + defaultAddress + "0000" + chargeRateLimitToDecimalToHex.ToString("X2") + chargeRateLimit + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringChargeRateConfigureCommand2);
                        }
                        else
                        {
                            stringChargeRateConfigureCommand2 = ChargerConfigureCommand2 + defaultAddress + "0000" + chargeRateLimitToDecimalToHex.ToString("X2") + chargeRateLimit;
                            singleWrite = true;
                            singleList.Add(stringChargeRateConfigureCommand2);
                        }
                        
                    }
                    else
                    {
                        MessageBox.Show("VALUE IS INCORRECT. " + "'0 to 125(DECIMAL)'");
                    }
                }
            }

            if (InitConfig.chargerConfigureCommand2Input_list.Any(o => o.Name == "Shore Breaker Size"))
            {
                var shoreBreakerChargerConfigure2 = InitConfig.chargerConfigureCommand2Input_list.First(o => o.Name == "Shore Breaker Size");

                if (shoreBreakerChargerConfigure2.Value == null || shoreBreakerChargerConfigure2.Value.ToString() == "")
                {
                    singleShoreBreakerConfigureCommand2 = "";
                    stringShoreBreakerConfigureCommand2 = "";
                }
                else
                {
                    singleShoreBreakerConfigureCommand2 = shoreBreakerChargerConfigure2.Value.ToString();
                    // Accepts 0..250 amperes, sent unscaled as ReadChargerConfigurationStatus2 reads
                    // it, e.g. 250 is "FA", in the last data byte.
                    double shoreBreakerToDecimal = int.Parse(singleShoreBreakerConfigureCommand2);
                    // With address "0A" and 30 amperes, the frame is "1DFF960A" + "000000" + "1E".
                    if (shoreBreakerToDecimal >= 0 && shoreBreakerToDecimal <= 250)
                    {
                        double multByAmper = 1;
                        shoreBreakerToDecimal = shoreBreakerToDecimal * multByAmper;
                        int shoreBreakerToDecimalToHex = (int)shoreBreakerToDecimal;
                        if(mps_CAN_check == true)
                        {
                            stringShoreBreakerConfigureCommand2 = firstPartFrame + ChargerConfigureCommand2 + defaultAddress + "000000" + shoreBreakerToDecimalToHex.ToString("X2") + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringShoreBreakerConfigureCommand2);
                        }
                        else
                        {
                            stringShoreBreakerConfigureCommand2 = ChargerConfigureCommand2 + defaultAddress + "000000" + shoreBreakerToDecimalToHex.ToString("X2");
                            singleWrite = true;
                            singleList.Add(stringShoreBreakerConfigureCommand2);
                        }
                        
                    }
                    else
                    {
                        MessageBox.Show("VALUE IS INCORRECT. " + "'0 to 255(DECIMAL)'");
                    }
                }
            }
            #endregion

            #region GENERAL RESET
            // Reset fields accept "1" or "0", either bare or as the text of a ComboBoxItem whose
            // content is that digit ("System.Windows.Controls.ComboBoxItem: 1"); any other text
            // adds nothing. 1 appends rebootYes_generalReset and 0 appends rebootNo_generalReset,
            // giving 12 hex characters such as "1D7F000A4000" for address "0A".
            if (InitConfig.generalReset_List.Any(o => o.Name == "Reboot"))
            {
                var rebootCommand = InitConfig.generalReset_List.First(o => o.Name == "Reboot");

                if (rebootCommand.Value == null || rebootCommand.Value.ToString() == "" || rebootCommand.Value == "System.Windows.Controls.ComboBoxItem")
                {
                    singleRebootGeneralReset = "";
                    stringRebootGeneralReset = "";
                }
                else
                {
                    singleRebootGeneralReset = rebootCommand.Value.ToString();
                    if (singleRebootGeneralReset == "System.Windows.Controls.ComboBoxItem: 1" || singleRebootGeneralReset == "1")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringRebootGeneralReset = firstPartFrame + rebootGeneralReset + defaultAddress + rebootYes_generalReset + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringRebootGeneralReset);
                        }
                        else
                        {
                            stringRebootGeneralReset = rebootGeneralReset + defaultAddress + rebootYes_generalReset;
                            singleWrite = true;
                            singleList.Add(stringRebootGeneralReset);
                        }
                    }
                        
                    else if (singleRebootGeneralReset == "System.Windows.Controls.ComboBoxItem: 0" || singleRebootGeneralReset == "0")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringRebootGeneralReset = firstPartFrame + rebootGeneralReset + defaultAddress + rebootNo_generalReset + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringRebootGeneralReset);
                        }
                        else
                        {
                            stringRebootGeneralReset = rebootGeneralReset + defaultAddress + rebootNo_generalReset;
                            singleWrite = true;
                            singleList.Add(stringRebootGeneralReset);
                        }
                    }
                        
                }
            }

            // Clear Faults follows the same accepted texts as Reboot, with clearFaultsYes or
            // clearFaultsNo as the last four digits after the shared reset prefix and the address.
            if (InitConfig.generalReset_List.Any(o => o.Name == "Clear Faults"))
            {
                var clearFaultsCommand = InitConfig.generalReset_List.First(o => o.Name == "Clear Faults");

                if (clearFaultsCommand.Value == null || clearFaultsCommand.Value.ToString() == "" || clearFaultsCommand.Value == "System.Windows.Controls.ComboBoxItem")
                {
                    singleClearFaultsGeneralReset = "";
                    stringClearFaultsGeneralReset = "";
                }
                else
                {
                    singleClearFaultsGeneralReset = clearFaultsCommand.Value.ToString();
                    if (singleClearFaultsGeneralReset == "System.Windows.Controls.ComboBoxItem: 1" || singleClearFaultsGeneralReset == "1")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringClearFaultsGeneralReset = firstPartFrame + rebootGeneralReset + defaultAddress + clearFaultsYes_generalReset + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringClearFaultsGeneralReset);
                        }
                        else
                        {
                            stringClearFaultsGeneralReset = rebootGeneralReset + defaultAddress + clearFaultsYes_generalReset;
                            singleWrite = true;
                            singleList.Add(stringClearFaultsGeneralReset);
                        }
                    }
                        
                    else if (singleClearFaultsGeneralReset == "System.Windows.Controls.ComboBoxItem: 0" || singleClearFaultsGeneralReset == "0")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringClearFaultsGeneralReset = firstPartFrame + rebootGeneralReset + defaultAddress + clearFaultsNo_generalReset + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringClearFaultsGeneralReset);
                        }
                        else
                        {
                            stringClearFaultsGeneralReset = rebootGeneralReset + defaultAddress + clearFaultsNo_generalReset;
                            singleWrite = true;
                            singleList.Add(stringClearFaultsGeneralReset);
                        }
                    }
                        
                }
            }

            // Reset to default settings uses the same accepted texts again, ending in
            // defaultSett_Yes or defaultSett_No; like the other two resets, it gives a
            // 12-character frame.
            if (InitConfig.generalReset_List.Any(o => o.Name == "Reset to default settings"))
            {
                var resetToDefault = InitConfig.generalReset_List.First(o => o.Name == "Reset to default settings");

                if (resetToDefault.Value == null || resetToDefault.Value.ToString() == "" || resetToDefault.Value == "System.Windows.Controls.ComboBoxItem")
                {
                    singleResetToDefailtGeneralReset = "";
                    stringResetToDefaultGeneralReset = "";
                }
                else
                {
                    singleResetToDefailtGeneralReset = resetToDefault.Value.ToString();
                    if (singleResetToDefailtGeneralReset == "System.Windows.Controls.ComboBoxItem: 1" || singleResetToDefailtGeneralReset == "1")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringResetToDefaultGeneralReset = firstPartFrame + rebootGeneralReset + defaultAddress + defaultSett_Yes_generalReset + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringResetToDefaultGeneralReset);
                        }
                        else
                        {
                            stringResetToDefaultGeneralReset = rebootGeneralReset + defaultAddress + defaultSett_Yes_generalReset;
                            singleWrite = true;
                            singleList.Add(stringResetToDefaultGeneralReset);
                        }
                    }
                        
                    else if (singleResetToDefailtGeneralReset == "System.Windows.Controls.ComboBoxItem: 0" || singleResetToDefailtGeneralReset == "0")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringResetToDefaultGeneralReset = firstPartFrame + rebootGeneralReset + defaultAddress + defaultSett_No_generalReset + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringResetToDefaultGeneralReset);
                        }
                        else
                        {
                            stringResetToDefaultGeneralReset = rebootGeneralReset + defaultAddress + defaultSett_No_generalReset;
                            singleWrite = true;
                            singleList.Add(stringResetToDefaultGeneralReset);
                        }
                    }   
                }
            }
            #endregion

            #region INVERTER COMMAND
            // The inverter instance is written as two hex digits followed by "000000", after the
            // prefix and address. 0 and 1..250 build the same layout; other numbers only show the
            // message.
            if (InitConfig.inverterCommand_list.Any(o => o.Name == "Instance"))
            {
                var instanceInverter = InitConfig.inverterCommand_list.First(o => o.Name == "Instance");

                if (instanceInverter.Value == null || instanceInverter.Value.ToString() == "")
                {
                    singleInstanceInverterEnable = "";
                    stringInstanceInverterEnable = "";
                }
                else
                {
                    singleInstanceInverterEnable = instanceInverter.Value.ToString();
                    // int.Parse runs before the range checks, so non-numeric text ends writeTest
                    // in configComPort's catch.
                    int instanceInverter0 = int.Parse(singleInstanceInverterEnable);
                    int otherInstanceInverter = instanceInverter0;
                    if (instanceInverter0 == 0)
                    {
                        if(mps_CAN_check == true)
                        {
                            stringInstanceInverterEnable = firstPartFrame + inverterCommand + defaultAddress + instanceInverter0.ToString("X2") + "000000" + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringInstanceInverterEnable);
                        }
                        else
                        {
                            stringInstanceInverterEnable = inverterCommand + defaultAddress + instanceInverter0.ToString("X2") + "000000";
                            singleWrite = true;
                            singleList.Add(stringInstanceInverterEnable);
                        }
                    }
                        
                    else if (instanceInverter0 >= 1 && instanceInverter0 <= 250)
                    {
                        int otherInstanceInverterToHex = otherInstanceInverter;
                        singleWrite = true;
                        if(mps_CAN_check == true)
                        {
                            stringInstanceInverterEnable = firstPartFrame + inverterCommand + defaultAddress + otherInstanceInverterToHex.ToString("X2") + "000000" + finalPartFrame;
                            singleList.Add(stringInstanceInverterEnable);
                        }
                        else
                        {
                            stringInstanceInverterEnable = inverterCommand + defaultAddress + otherInstanceInverterToHex.ToString("X2") + "000000";
                            singleList.Add(stringInstanceInverterEnable);
                        }
                        
                    }
                        
                    else
                    {
                        MessageBox.Show("VALUE IS INCORRECT. " + "'0(NO) or 1(YES)'");
                    }
                }
            }

            // Inverter Enable: 1 or "01" gives "0001" + "0000", and 0 or "00" gives "0000" +
            // "0000", after the prefix and address, for 16 characters. Other text shows a message
            // and adds nothing.
            if (InitConfig.inverterCommand_list.Any(o => o.Name == "Inverter Enable"))
            {
                var inverterEnable_Cmd = InitConfig.inverterCommand_list.First(o => o.Name == "Inverter Enable");

                if (inverterEnable_Cmd.Value == null || inverterEnable_Cmd.Value.ToString() == "")
                {
                    singleInverterEnable = "";
                    stringInverterEnable = "";
                }
                else
                {
                    singleInverterEnable = inverterEnable_Cmd.Value.ToString();
                    if (singleInverterEnable == "01" || singleInverterEnable == "1")
                    {
                        if(mps_CAN_check == true)
                        {
                            stringInverterEnable = firstPartFrame + inverterCommand + defaultAddress + inverterEnableOnInverterCommand + "0000" + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringInverterEnable);
                        }
                        else
                        {
                            stringInverterEnable = inverterCommand + defaultAddress + inverterEnableOnInverterCommand + "0000";
                            singleWrite = true;
                            singleList.Add(stringInverterEnable);
                        }
                        
                    }
                        
                    else if (singleInverterEnable == "00" || singleInverterEnable == "0")
                    {
                        if (mps_CAN_check == true)
                        {
                            stringInverterEnable = firstPartFrame + inverterCommand + defaultAddress + inverterEnableOffInverterCommand + "0000" + finalPartFrame;
                            singleWrite = true;
                            singleList.Add(stringInverterEnable);
                        }
                        else
                        {
                            stringInverterEnable = inverterCommand + defaultAddress + inverterEnableOffInverterCommand + "0000";
                            singleWrite = true;
                            singleList.Add(stringInverterEnable);
                        }
                    }                     
                    else
                    {
                        MessageBox.Show("VALUE IS INCORRECT. " + "'0(NO) or 1(YES)'");
                    }
                }
            }
            #endregion
        }
        #endregion

        #region READ ONLY
        //Read test
        public void readSingleTest()
        {
            //Using GUI value of address. When press read button
            this.Dispatcher.Invoke(() =>
            {
                // Runs on configComPort's thread before the branch choice. Address parsing matches
                // writeTest, and a non-numeric entry throws through Dispatcher.Invoke into
                // configComPort's catch. An out-of-range address leaves flagRead set, so the
                // request becomes a ReadAll.
                if (SourceAddress_textbox.Text == "0")
                {
                    defaultAddress = "00";
                    flagAddress = true;
                }
                else
                {
                    int addressToHex = int.Parse(SourceAddress_textbox.Text);
                    if (addressToHex >= 0 && addressToHex <= 255)
                    {
                        defaultAddress = addressToHex.ToString("X2");
                        flagAddress = true;
                    }
                    else
                    {
                        // An out-of-range address clears flagAddress, so configComPort takes no
                        // single read.
                        MessageBox.Show("ADDRESS INCORRECT(0 to 255)");
                        flagAddress = false;
                    }

                }
            });

            // Rebuilt on every call, so only the current pick is read.
            readSingleList = new List<string>();

            // The flags are tested in this fixed order and only the first true one adds a frame.
            // With no flag set, the list stays empty.
            if (readChargerConfigurationStatus == true)
            {
                // With the adapter box ticked, the frame becomes "AA0000" + 14 characters +
                // "000001AB" = 28 hex characters: 14 bytes, plus the checksum that ReadSingle
                // appends.
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +chargerConfigurationStatus.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(chargerConfigurationStatus.Replace("address", defaultAddress));
                }   
            }
            else if (readChargerConfigurationStatus2 == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +chargerConfigurationStatus2.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(chargerConfigurationStatus2.Replace("address", defaultAddress));
                }    
            }
            else if (readChargerStatus == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +chargerStatus.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(chargerStatus.Replace("address", defaultAddress));
                }
                
            }
            else if (readChargerACStatus1 == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +chargerACStatus1.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(chargerACStatus1.Replace("address", defaultAddress));
                }   
            }
            else if (readChargerACStatus2 == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +chargerACStatus2.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(chargerACStatus2.Replace("address", defaultAddress));
                }   
            }
            else if (readDCSourceStatus1 == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +dcSourceStatus1.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(dcSourceStatus1.Replace("address", defaultAddress));
                }   
            }
            else if (readDCSourceStatus2 == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +dcSourceStatus2.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(dcSourceStatus2.Replace("address", defaultAddress));
                }  
            }
            else if (readInverterACStatus1 == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +inverterACStatus1.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(inverterACStatus1.Replace("address", defaultAddress));
                }   
            }
            else if (readInverterACStatus3 == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +inverterACStatus3.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(inverterACStatus3.Replace("address", defaultAddress));
                }   
            }
            else if (readInverterDCStatus == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +inverterDCStatus.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(inverterDCStatus.Replace("address", defaultAddress));
                }
            }
            else if (readInverterStatus == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +inverterStatus.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(inverterStatus.Replace("address", defaultAddress));
                }   
            }
            else if (readProductID == true)
            {
                if(mps_CAN_check == true)
                {
                    readSingleList.Add(firstPartFrame +productID.Replace("address", defaultAddress) + finalPartFrame);
                }
                else
                {
                    readSingleList.Add(productID.Replace("address", defaultAddress));
                }  
            }
        }

        //Read button
        private void Read_Button_Click(object sender, RoutedEventArgs e)
        {
            // Runs on the UI thread. With Autorun ticked, ComboBox index n sets durationAutorun to
            // n + 1 seconds (index 0 gives 1 s, index 9 gives 10 s); the value string is only
            // logged.
            if(Autorun_checkbox.IsChecked == true)
            {
                var value = "";
                // With nothing picked (-1), the default case only logs, and durationAutorun keeps
                // its last value.
                switch (Autorun_combobox.SelectedIndex)
                {
                    case 0:
                        value = "1 s";
                        durationAutorun = 1;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    case 1:
                        value = "2 s";
                        durationAutorun = 2;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    case 2:
                        value = "3 s";
                        durationAutorun = 3;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    case 3:
                        value = "4 s";
                        durationAutorun = 4;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    case 4:
                        value = "5 s";
                        durationAutorun = 5;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    case 5:
                        value = "6 s";
                        durationAutorun = 6;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    case 6:
                        value = "7 s";
                        durationAutorun = 7;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    case 7:
                        value = "8 s";
                        durationAutorun = 8;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    case 8:
                        value = "9 s";
                        durationAutorun = 9;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    case 9:
                        value = "10 s";
                        durationAutorun = 10;
                        optionSelectAutorun = false;
                        Console.WriteLine("value = " + value);
                        break;
                    default:
                        Console.WriteLine("Not select option");
                        break;
                }

                // The default case here leaves optionSelectAutorun unchanged, so with no interval
                // picked the read still starts while the flag is false. Both paths rescan ports,
                // then run configComPort on a thread-pool thread so the window stays responsive
                // while the port opens.
                if (optionSelectAutorun == false)
                {
                    optionSelectAutorun = false;

                    // Initialize COMport
                    ShowPort(listPorts);
                    // ShowPort appends here without clearing listPorts. The earlier names keep
                    // their indexes, so the ComboBox index still picks the same port.
                    if (!portOpen)
                    {
                        // Set on the UI thread before the task is queued, so a second click sees
                        // it at once and cannot start another exchange on the shared comPort.
                        portOpen = true;
                        flagRead = true;
                        // setup the task
                        Task.Run(async () =>
                        {
                            await configComPort();
                        });
                    }
                }
            }
            else
            {
                // Without Autorun, durationAutorun keeps whatever an earlier click set. ReadAll
                // and ReadSingle use it only when an interval is selected, and unchecking Autorun
                // clears the selection.
                ShowPort(listPorts);
                if (!portOpen)
                {
                    portOpen = true;
                    flagRead = true;
                    // setup the task
                    Task.Run(async () =>
                    {
                        await configComPort();
                    });
                }
            }   
        }

        //Write command
        private void writeSingle(List<string> list)
        {
            // Sends each frame in the list, one after another, without reading replies, then
            // closes the port and frees the buttons. Each pair of hex characters becomes one byte,
            // and the XOR of all bytes in that frame is appended.
            string readResponse = "";

            if (comPort.IsOpen)
            {
                // Bytes left over from an earlier exchange are dropped before sending.
                comPort.DiscardInBuffer();
                comPort.DiscardOutBuffer();
                try
                {
                    // Frames go out in the order writeTest added them: charger command, configure
                    // command 2, resets, inverter.
                    foreach (string stringCommands in list)
                    {
                        int charIndex = 0;
                        // Two hex characters make one byte, so a 16-character command gives 8
                        // data bytes and one checksum byte. The string must have even length and
                        // use uppercase hex.
                        int message_length = stringCommands.Count();
                        // One entry per character, holding its ASCII code, e.g. '1' is 0x31 and
                        // 'D' is 0x44.
                        byte[] charMessage = new byte[message_length];
                        // Half the character count for the data, plus one slot for the checksum:
                        // 16 characters give 9 bytes.
                        byte[] messageSend = new byte[message_length/2 +1];
                        byte crc = 0;
                        Console.WriteLine(stringCommands);
                        foreach (char messageChar in stringCommands)
                        {
                            byte hexChar = (byte)messageChar;
                            charMessage[charIndex] = hexChar;
                            charIndex++;
                        }

                        int i = 0;
                        for (i = 0; i < stringCommands.Count(); i += 2)
                        {
                            // Character to nibble: '0'..'9' (0x30..0x39) minus 0x30, anything
                            // higher minus 0x37, so 'A' (0x41) gives 10 and 'F' gives 15. The high
                            // nibble is shifted left four bits and added to the low one, so "D3"
                            // gives 13 × 16 + 3 = 0xD3.
                            byte highPart = (byte)(charMessage[i] <= 0x39 ? charMessage[i] - 0x30 : charMessage[i] - 0x37);
                            byte nibble = (byte)(charMessage[i + 1] <= 0x39 ? charMessage[i + 1] - 0x30 : charMessage[i + 1] - 0x37);
                            byte character = (byte)(((highPart & 0xff) << 4) + (nibble & 0xff));
                            messageSend[i / 2] = character;
                            // For "1DFF96" the checksum is 0x1D ^ 0xFF ^ 0x96: 0x1D ^ 0xFF = 0xE2,
                            // and 0xE2 ^ 0x96 = 0x74.
                            crc ^= messageSend[i / 2];
                        }
                        // The checksum is the XOR of this frame's bytes, just past the data.
                        messageSend[i / 2] = crc;

                        //Write with array bytes
                        comPort.Write(messageSend, 0, messageSend.Length);
                        // Waits 50 ms after each frame before the next one. readResponse only
                        // collects the sent bytes as hex text.
                        Thread.Sleep(50);
                        foreach (byte s in messageSend)
                        {
                            int asciiChar = Convert.ToInt32(s);
                            readResponse += String.Format(" {0:X2}", asciiChar);
                        }
                    }
                    
                    // Closing after the last frame and clearing portOpen lets the next Read or
                    // Write start; the next configComPort creates a new port object anyway.
                    comPort.Close();
                    portOpen = false;
                    
                }
                catch (Exception ex)
                {
                    // A failure with the port still open is handled by closing it quietly. If the
                    // port was already closed, a message box reports that the board did not
                    // respond. Both paths clear portOpen.
                    if (comPort.IsOpen)
                    {
                        comPort.Close();
                        portOpen = false;
                        message_send = "";
                    }
                    else
                    {
                        Console.WriteLine(ex);
                        _continue = false;
                        MessageBox.Show("NOT BOARD RESPONDS");
                        portOpen = false;
                    }
                }
            }
        }
        
        //Write all command
        private void WriteAll()
        {
            //address
            var firstRequest = "7E0200000015E686CE0A".ToUpper();
            // Sends the eleven default frames, one per template, with the textbox address, and
            // reads a reply after each. It runs when Write is clicked with no field filled in. An
            // address outside 0..255 shows a message and leaves the list empty, so the port is
            // simply closed again.
            int message_length;
            int countWrite = 0;
            byte[] charMessage;
            string request;
            byte[] messageSend;
            byte crc = 0;

            if (comPort.IsOpen)
            {
                comPort.DiscardInBuffer();
                comPort.DiscardOutBuffer();
                // Built inside Dispatcher.Invoke because the address textbox belongs to the UI
                // thread; this thread waits and uses the list after Invoke returns.
                var allWrite = new List<string>();
                //Considerate an adress before change it
                this.Dispatcher.Invoke(() =>
                {
                    // Only the literal "0" takes this branch; any other text goes to int.Parse in
                    // the else branch, where 0 also gives "00".
                    if (SourceAddress_textbox.Text == "0")
                    {
                        // The eleven frames are in the same order in both branches: charger
                        // instance and status, four configure command 2 frames, three resets, then
                        // two inverter frames.
                        if(mps_CAN_check == true)
                        {
                            allWrite.Add(firstPartFrame + instance0_ChargerCommand.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +status0_ChargerCommand.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +chargerConfigureCommand2_instance0.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +chargerConfigureCommand2_maximum.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +chargerConfigureCommand2_charge.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +chargerConfigureCommand2_shore.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +reboot0_generalReset.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +clearFaults0_generalReset.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +resetDefault_generalReset.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +instance0InverterCommand.Replace("address", "00") + finalPartFrame);
                            allWrite.Add(firstPartFrame +inverterEnable0.Replace("address", "00") + finalPartFrame);
                        }
                        else
                        {
                            allWrite.Add(instance0_ChargerCommand.Replace("address", "00"));
                            allWrite.Add(status0_ChargerCommand.Replace("address", "00"));
                            allWrite.Add(chargerConfigureCommand2_instance0.Replace("address", "00"));
                            allWrite.Add(chargerConfigureCommand2_maximum.Replace("address", "00"));
                            allWrite.Add(chargerConfigureCommand2_charge.Replace("address", "00"));
                            allWrite.Add(chargerConfigureCommand2_shore.Replace("address", "00"));
                            allWrite.Add(reboot0_generalReset.Replace("address", "00"));
                            allWrite.Add(clearFaults0_generalReset.Replace("address", "00"));
                            allWrite.Add(resetDefault_generalReset.Replace("address", "00"));
                            allWrite.Add(instance0InverterCommand.Replace("address", "00"));
                            allWrite.Add(inverterEnable0.Replace("address", "00"));
                        }
                        
                    }
                    else
                    {
                        int addressChanged = int.Parse(SourceAddress_textbox.Text);
                        if (addressChanged >= 0 && addressChanged <= 255)
                        {
                            string addressChangedHex = "";
                            addressChangedHex = addressChanged.ToString("X2");

                            if(mps_CAN_check == true)
                            {
                                allWrite.Add(firstPartFrame +instance0_ChargerCommand.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +status0_ChargerCommand.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +chargerConfigureCommand2_instance0.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +chargerConfigureCommand2_maximum.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +chargerConfigureCommand2_charge.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +chargerConfigureCommand2_shore.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +reboot0_generalReset.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +clearFaults0_generalReset.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +resetDefault_generalReset.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +instance0InverterCommand.Replace("address", addressChangedHex) + finalPartFrame);
                                allWrite.Add(firstPartFrame +inverterEnable0.Replace("address", addressChangedHex) + finalPartFrame);
                            }
                            else
                            {
                                allWrite.Add(instance0_ChargerCommand.Replace("address", addressChangedHex));
                                allWrite.Add(status0_ChargerCommand.Replace("address", addressChangedHex));
                                allWrite.Add(chargerConfigureCommand2_instance0.Replace("address", addressChangedHex));
                                allWrite.Add(chargerConfigureCommand2_maximum.Replace("address", addressChangedHex));
                                allWrite.Add(chargerConfigureCommand2_charge.Replace("address", addressChangedHex));
                                allWrite.Add(chargerConfigureCommand2_shore.Replace("address", addressChangedHex));
                                allWrite.Add(reboot0_generalReset.Replace("address", addressChangedHex));
                                allWrite.Add(clearFaults0_generalReset.Replace("address", addressChangedHex));
                                allWrite.Add(resetDefault_generalReset.Replace("address", addressChangedHex));
                                allWrite.Add(instance0InverterCommand.Replace("address", addressChangedHex));
                                allWrite.Add(inverterEnable0.Replace("address", addressChangedHex));
                            }   
                        }
                        else
                        {
                            MessageBox.Show("INCORRECT ADDRESS(0 to 255)");
                        }
                    }
                });

                try
                {
                    foreach(string commands in allWrite)
                    {
                        // i first counts characters while they are copied, then the encoding loop
                        // reuses it and leaves it equal to the character count.
                        int i = 0;
                        string test = "";
                        message_length = commands.Count();
                        charMessage = new byte[message_length];
                        messageSend = new byte[message_length/2 +1];
                        Console.WriteLine(commands);
                        foreach (char messageChar in commands)
                        {
                            byte hexChar = (byte)messageChar;
                            charMessage[i] = hexChar;
                            i++;
                        }
                        i = 0;
                        // Each frame's checksum is the XOR of its own bytes only.
                        crc = 0;
                        for (i = 0; i < commands.Count(); i += 2)
                        {
                            byte highPart = (byte)(charMessage[i] <= 0x39 ? charMessage[i] - 0x30 : charMessage[i] - 0x37);
                            byte nibble = (byte)(charMessage[i + 1] <= 0x39 ? charMessage[i + 1] - 0x30 : charMessage[i + 1] - 0x37);
                            byte character = (byte)(((highPart & 0xff) << 4) + (nibble & 0xff));
                            messageSend[i / 2] = character;
                            crc ^= messageSend[i / 2];
                        }  
                        // After the loop, i equals the character count, so i / 2 is the slot just
                        // past the data.
                        messageSend[i / 2] = crc;
                        

                        //Write with array bytes
                        comPort.Write(messageSend, 0, messageSend.Length);
                        // Waits 50 ms after each write before asking for the reply.
                        Thread.Sleep(50);

                        //Here I should read
                        byte[] readCmdGeneralReset;
                        // Reply length: with the adapter box ticked a fixed 20 bytes are
                        // requested; otherwise i bytes are requested, e.g. 16 for a 16-character
                        // frame. SerialPort.Read returns once at least one byte is there, possibly
                        // fewer than asked. Unfilled bytes stay zero and are logged as "00".
                        // Getting no byte within ReadTimeout throws into the catch.
                        int readLength = 20;
                        if (mps_CAN_check == true)
                        {
                            readCmdGeneralReset = new byte[readLength];
                            // readBytes is how many bytes actually arrived; the log below prints
                            // the whole buffer regardless.
                            int readBytes = comPort.Read(readCmdGeneralReset, 0, readLength);
                            request = readBytes.ToString();
                        }
                        else
                        {
                            readCmdGeneralReset = new byte[i];
                            int readBytes = comPort.Read(readCmdGeneralReset, 0, i);
                            request = readBytes.ToString();
                        }
                        foreach (byte s in readCmdGeneralReset)
                        {
                            int asciiChar = Convert.ToInt32(s);
                            test += String.Format(" {0:X2}", asciiChar);
                        }
                        Console.WriteLine("RESPONSE : " + test);
                        countWrite++;
                    }
                    comPort.Close();
                    portOpen = false;

                    // Refresh runs through the Dispatcher because the ListBox belongs to the UI
                    // thread.
                    this.Dispatcher.Invoke(() =>
                    {
                        ProductIDListBox.Items.Refresh();
                    });
                    
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    // An exception while the port is still open, such as the read timeout, closes
                    // the port with a message. Otherwise a message reports that the board did not
                    // respond. Both paths clear portOpen.
                    if (comPort.IsOpen)
                    {
                        MessageBox.Show("READ TIMEOUT");
                        comPort.Close();
                        portOpen = false;
                        message_send = "";
                    }
                    else
                    {
                        Console.WriteLine(ex);
                        _continue = false;
                        MessageBox.Show("NOT BOARD RESPONDS");
                        portOpen = false;
                    }
                }
            }
        }
        #endregion

        #region WRITE ALL. Write option button
        /// <summary>
        /// Uses the same interval mapping as the Read button: index n gives n + 1 seconds.
        /// </summary>
        private void Write_Option_Click(object sender, RoutedEventArgs e)
        {
            if(Autorun_checkbox.IsChecked == true)
            {
                var value = "";
                switch (Autorun_combobox.SelectedIndex)
                {
                    case 0:
                        value = "1 s";
                        durationAutorun = 1;
                        optionSelectAutorun = false;
                        break;
                    case 1:
                        value = "2 s";
                        durationAutorun = 2;
                        optionSelectAutorun = false;
                        break;
                    case 2:
                        value = "3 s";
                        durationAutorun = 3;
                        optionSelectAutorun = false;
                        break;
                    case 3:
                        value = "4 s";
                        durationAutorun = 4;
                        optionSelectAutorun = false;
                        break;
                    case 4:
                        value = "5 s";
                        durationAutorun = 5;
                        optionSelectAutorun = false;
                        break;
                    case 5:
                        value = "6 s";
                        durationAutorun = 6;
                        optionSelectAutorun = false;
                        break;
                    case 6:
                        value = "7 s";
                        durationAutorun = 7;
                        optionSelectAutorun = false;
                        break;
                    case 7:
                        value = "8 s";
                        durationAutorun = 8;
                        optionSelectAutorun = false;
                        break;
                    case 8:
                        value = "9 s";
                        durationAutorun = 9;
                        optionSelectAutorun = false;
                        break;
                    case 9:
                        value = "10 s";
                        durationAutorun = 10;
                        optionSelectAutorun = false;
                        break;
                    // With Autorun ticked but no interval picked, this sets optionSelectAutorun,
                    // which stops this click. A later click with an interval clears the flag
                    // again.
                    default:
                        MessageBox.Show("Not select option");
                        optionSelectAutorun = true;
                        break;
                }

                if (optionSelectAutorun == false)
                {
                    optionSelectAutorun = false;

                    // Initialize COMport
                    ShowPort(listPorts);
                    // Same guard as the Read button: portOpen and flagWrite are set on the UI
                    // thread before the task starts, so configComPort sees the write request and a
                    // second click does nothing.
                    if (!portOpen)
                    {
                        portOpen = true;
                        flagWrite = true;
                        // setup the task
                        Task.Run(async () =>
                        {
                            await configComPort();
                        });
                    }
                }
            }
            else
            {
                // Initialize COMport
                ShowPort(listPorts);
                // A write without Autorun also sets durationAutorun to 0 before starting.
                if (!portOpen)
                {
                    durationAutorun = 0;
                    portOpen = true;
                    flagWrite = true;
                    // setup the task
                    Task.Run(async () =>
                    {
                        await configComPort();
                    });
                }
            }
        }

        /// <summary>
        /// Reads all twelve status frames for the textbox address and decodes each reply. readList
        /// keeps a fixed order because countResponse, the reply's position, picks the decoder: 0 is
        /// charger configuration status and 11 is product ID.
        /// </summary>
        public void ReadAll()
        {
            string request;
            string address = "";
            int intAddress = 0;
            int countResponse = 0;
            string message = "";
            int message_length = message.Count();
            var charMessage = new byte[message_length];
            var messageSend = new byte[message_length / 2 + 1];
            byte crc = 0;

            // ARRAY LIST TO SAVE THE COMMAND TO READ
            var readList = new List<string>();
            
            this.Dispatcher.Invoke(() =>
            {
                // The textbox is read and the list is built inside Invoke, so this thread waits
                // until the UI thread has finished both.
                address = SourceAddress_textbox.Text;
                try
                {
                    // Non-numeric text throws here and is caught at the end of this lambda, which
                    // shows a message. An out-of-range number adds nothing and shows nothing.
                    // Either way readList stays empty and nothing is sent.
                    intAddress = int.Parse(address);
                    if (intAddress >= 0 && intAddress <= 255)
                    {
                        // The text "0" gives address "00". "00" parses to 0 and takes the else
                        // branch, where X2 also gives "00".
                        if (SourceAddress_textbox.Text == "0")
                        {
                            // CHECK BIT MPS USB CAN WITH DEFINE FRAME TO READ

                            // 00
                            if (mps_CAN_check == true)
                            {
                                // Wrapped read frames are 6 + 14 + 8 = 28 hex characters;
                                // productID's is 26.
                                readList.Add(firstPartFrame + chargerConfigurationStatus.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + chargerConfigurationStatus2.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + chargerStatus.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + chargerACStatus1.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + chargerACStatus2.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + dcSourceStatus1.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + dcSourceStatus2.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + inverterACStatus1.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + inverterACStatus3.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + inverterDCStatus.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + inverterStatus.Replace("address", "00") + finalPartFrame);
                                readList.Add(firstPartFrame + productID.Replace("address", "00") + finalPartFrame);
                            }
                            else
                            {
                                readList.Add(chargerConfigurationStatus.Replace("address", "00"));
                                readList.Add(chargerConfigurationStatus2.Replace("address", "00"));
                                readList.Add(chargerStatus.Replace("address", "00"));
                                readList.Add(chargerACStatus1.Replace("address", "00"));
                                readList.Add(chargerACStatus2.Replace("address", "00"));
                                readList.Add(dcSourceStatus1.Replace("address", "00"));
                                readList.Add(dcSourceStatus2.Replace("address", "00"));
                                readList.Add(inverterACStatus1.Replace("address", "00"));
                                readList.Add(inverterACStatus3.Replace("address", "00"));
                                readList.Add(inverterDCStatus.Replace("address", "00"));
                                readList.Add(inverterStatus.Replace("address", "00"));
                                readList.Add(productID.Replace("address", "00"));
                            }

                            
                        }
                        else
                        {
                            // Non-zero addresses become two uppercase hex digits, e.g. 32 gives
                            // "20".
                            address = intAddress.ToString("X2");
                            // CHECK BIT MPS USB CAN WITH DEFINE FRAME TO READ

                            // OTHER ADDRESS
                            if (mps_CAN_check == true)
                            {
                                readList.Add(firstPartFrame + chargerConfigurationStatus.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + chargerConfigurationStatus2.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + chargerStatus.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + chargerACStatus1.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + chargerACStatus2.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + dcSourceStatus1.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + dcSourceStatus2.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + inverterACStatus1.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + inverterACStatus3.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + inverterDCStatus.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + inverterStatus.Replace("address", address) + finalPartFrame);
                                readList.Add(firstPartFrame + productID.Replace("address", address) + finalPartFrame);
                            }
                            else
                            {
                                readList.Add(chargerConfigurationStatus.Replace("address", address));
                                readList.Add(chargerConfigurationStatus2.Replace("address", address));
                                readList.Add(chargerStatus.Replace("address", address));
                                readList.Add(chargerACStatus1.Replace("address", address));
                                readList.Add(chargerACStatus2.Replace("address", address));
                                readList.Add(dcSourceStatus1.Replace("address", address));
                                readList.Add(dcSourceStatus2.Replace("address", address));
                                readList.Add(inverterACStatus1.Replace("address", address));
                                readList.Add(inverterACStatus3.Replace("address", address));
                                readList.Add(inverterDCStatus.Replace("address", address));
                                readList.Add(inverterStatus.Replace("address", address));
                                readList.Add(productID.Replace("address", address));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("INCORRECT ADDRESS");
                }
            });

            if (comPort.IsOpen)
            {
                // Dropping stale bytes before the first request keeps an old reply from being
                // decoded as the first answer.
                comPort.DiscardInBuffer();
                comPort.DiscardOutBuffer();

                try
                {
                    // Only the Autorun box is read on the UI thread; the serial exchange below
                    // runs on this worker thread so the window stays responsive.
                    int autorunIndex = this.Dispatcher.Invoke(() => Autorun_combobox.SelectedIndex);
                    //Here I should read
                    {
                        if (autorunIndex != -1 && readList.Count > 0)
                        {
                            DateTime now = DateTime.Now;
                            double seconds = 0;
                            // Autorun repeats the full list until durationAutorun seconds have
                            // passed. The time is sampled after each write, so the last pass can
                            // run past the limit; an empty list takes the single pass below.
                            while (seconds <= durationAutorun)
                            {
                                if (seconds > durationAutorun)
                                {
                                    Console.WriteLine("FINISH");
                                }
                                else
                                {
                                    try
                                    {
                                        // Each pass decodes its replies from position 0 again.
                                        countResponse = 0;
                                        // Every pass walks all twelve requests, so one pass takes
                                        // at least 12 × 50 ms of sleep plus the time for the
                                        // replies.
                                        foreach (string readData in readList)
                                        {
                                            int i = 0;
                                            message_length = readData.Count();
                                            charMessage = new byte[message_length];
                                            messageSend = new byte[message_length / 2 + 1];

                                            Console.WriteLine("SEND MESSAGE: " + readData);

                                            foreach (char messageChar in readData)
                                            {
                                                byte hexChar = (byte)messageChar;
                                                charMessage[i] = hexChar;
                                                i++;
                                            }

                                            string readResponse = "";
                                            int j = 0;
                                            // crc restarts for each request, so each checksum
                                            // covers only its own frame.
                                            crc = 0;
                                            for (j = 0; j < readData.Count(); j += 2)
                                            {
                                                byte highPart = (byte)(charMessage[j] <= 0x39 ? charMessage[j] - 0x30 : charMessage[j] - 0x37);
                                                byte lowPart = (byte)(charMessage[j + 1] <= 0x39 ? charMessage[j + 1] - 0x30 : charMessage[j + 1] - 0x37);
                                                byte character = (byte)(((highPart & 0xff) << 4) + (lowPart & 0xff));
                                                messageSend[j / 2] = character;
                                                crc ^= messageSend[j / 2];
                                            }
                                            messageSend[j / 2] = crc;

                                            //Write with array bytes
                                            comPort.Write(messageSend, 0, messageSend.Length);
                                            // Waits 50 ms after each request before reading its
                                            // reply.
                                            Thread.Sleep(50);

                                            try
                                            {
                                                // Take the seconds
                                                seconds = DateTime.Now.Subtract(now).TotalSeconds;
                                                // Asks for j bytes, j being the request's hex
                                                // character count: 14 for a plain frame, 28 with the
                                                // adapter framing. The reply is turned into " XX XX"
                                                // text with a leading space, the form every Read
                                                // decoder expects.
                                                var bufferres = new byte[j];
                                                int readBytes = comPort.Read(bufferres, 0, j);
                                                request = readBytes.ToString();
                                                foreach (byte s in bufferres)
                                                {
                                                    int asciiChar = Convert.ToInt32(s);
                                                    readResponse += String.Format(" {0:X2}", asciiChar);
                                                }
                                                //Charger_Configuration_Status
                                                if (countResponse == 0)
                                                {
                                                    // Each reply is handed to the decoder whose position
                                                    // matches. The decoders write InitConfig items and
                                                    // refresh their ListBoxes through the Dispatcher.
                                                    ReadChargerConfigurationStatus(readResponse);
                                                }
                                                //Charger_Configuration_Status2
                                                else if (countResponse == 1)
                                                {
                                                    ReadChargerConfigurationStatus2(readResponse);
                                                }
                                                //Charger_Status
                                                else if (countResponse == 2)
                                                {
                                                    ReadChargerStatus(readResponse);
                                                }
                                                //Charger_AC_Status1
                                                else if (countResponse == 3)
                                                {
                                                    ReadChargerACStatus1(readResponse);
                                                }
                                                //Charger_AC_Status2
                                                else if (countResponse == 4)
                                                {
                                                    ReadChargerACStatus2(readResponse);
                                                }
                                                //DC_Source_Status1
                                                else if (countResponse == 5)
                                                {
                                                    ReadDCSourceStatus1(readResponse);
                                                }
                                                //DC_Source_Status2
                                                else if (countResponse == 6)
                                                {
                                                    ReadDCSourceStatus2(readResponse);
                                                }
                                                //Inverter_AC_Status1
                                                else if (countResponse == 7)
                                                {
                                                    ReadInverterACStatus1(readResponse);
                                                }
                                                //Inverter_AC_Status3
                                                else if (countResponse == 8)
                                                {
                                                    ReadInverterACStatus3(readResponse);
                                                }
                                                //Inverter_DC_Status
                                                else if (countResponse == 9)
                                                {
                                                    ReadInverterDCStatus(readResponse);
                                                }
                                                //Inverter_Status
                                                else if (countResponse == 10)
                                                {
                                                    ReadInverterStatus(readResponse);
                                                }
                                                //Product_ID
                                                else if (countResponse == 11)
                                                {
                                                    ReadProductID(readResponse);
                                                }
                                                Console.WriteLine("Response: " + readResponse);
                                                // Advancing only after a decode keeps each reply
                                                // matched to its decoder while every read succeeds.
                                                countResponse++;

                                            }
                                            catch (Exception ex)
                                            {
                                                // A failed read, such as a timeout, shows a message,
                                                // and the loop goes on with the next request.
                                                MessageBox.Show("NOT READING");
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show("RETRY");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Single pass: the same encode, send and decode steps once per
                            // request, with countResponse again choosing the decoder. Any
                            // exception stops the remaining requests with a message; the port is
                            // still closed below.
                            try
                            {
                                foreach (string readData in readList)
                                {
                                    int i = 0;
                                    message_length = readData.Count();
                                    charMessage = new byte[message_length];
                                    messageSend = new byte[message_length / 2 + 1];
                                    
                                    Console.WriteLine(readData);

                                    foreach (char messageChar in readData)
                                    {
                                        byte hexChar = (byte)messageChar;
                                        charMessage[i] = hexChar;
                                        i++;
                                    }


                                    string readResponse = "";
                                    int j = 0;
                                    crc = 0;
                                    for (j = 0; j < readData.Count(); j += 2)
                                    {
                                        byte highPart = (byte)(charMessage[j] <= 0x39 ? charMessage[j] - 0x30 : charMessage[j] - 0x37);
                                        byte lowPart = (byte)(charMessage[j + 1] <= 0x39 ? charMessage[j + 1] - 0x30 : charMessage[j + 1] - 0x37);
                                        byte character = (byte)(((highPart & 0xff) << 4) + (lowPart & 0xff));
                                        messageSend[j / 2] = character;
                                        crc ^= messageSend[j / 2];
                                    }
                                    messageSend[j / 2] = crc;

                                    //Write with array bytes
                                    comPort.Write(messageSend, 0, messageSend.Length);
                                    Thread.Sleep(50);
                                    //Here I should read
                                    var bufferres = new byte[j];
                                    // Reads at most j bytes. A shorter reply leaves zeros at the
                                    // end, which the decoders see as "00" tokens.
                                    int readBytes = comPort.Read(bufferres, 0, j);
                                    request = readBytes.ToString();
                                    foreach (byte s in bufferres)
                                    {
                                        int asciiChar = Convert.ToInt32(s);
                                        readResponse += String.Format(" {0:X2}", asciiChar);
                                    }
                                    //Charger_Configuration_Status
                                    if (countResponse == 0)
                                    {
                                        ReadChargerConfigurationStatus(readResponse);
                                    }
                                    //Charger_Configuration_Status2
                                    else if (countResponse == 1)
                                    {
                                        ReadChargerConfigurationStatus2(readResponse);
                                    }
                                    //Charger_Status
                                    else if (countResponse == 2)
                                    {
                                        ReadChargerStatus(readResponse);
                                    }
                                    //Charger_AC_Status1
                                    else if (countResponse == 3)
                                    {
                                        ReadChargerACStatus1(readResponse);
                                    }
                                    //Charger_AC_Status2
                                    else if (countResponse == 4)
                                    {
                                        ReadChargerACStatus2(readResponse);
                                    }
                                    //DC_Source_Status1
                                    else if (countResponse == 5)
                                    {
                                        ReadDCSourceStatus1(readResponse);
                                    }
                                    //DC_Source_Status2
                                    else if (countResponse == 6)
                                    {
                                        ReadDCSourceStatus2(readResponse);
                                    }
                                    //Inverter_AC_Status1
                                    else if (countResponse == 7)
                                    {
                                        ReadInverterACStatus1(readResponse);
                                    }
                                    //Inverter_AC_Status3
                                    else if (countResponse == 8)
                                    {
                                        ReadInverterACStatus3(readResponse);
                                    }
                                    //Inverter_DC_Status
                                    else if (countResponse == 9)
                                    {
                                        ReadInverterDCStatus(readResponse);
                                    }
                                    //Inverter_Status
                                    else if (countResponse == 10)
                                    {
                                        ReadInverterStatus(readResponse);
                                    }
                                    //Product_ID
                                    else if (countResponse == 11)
                                    {
                                        ReadProductID(readResponse);
                                    }
                                    Console.WriteLine("Response: " + readResponse);
                                    countResponse++;
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("NOTHING READ");
                            }
                        }
                    }

                    // Closing here and clearing portOpen lets the next Read or Write start.
                    comPort.Close();

                    portOpen = false;
                }
                catch (Exception ex)
                {
                    // Reached by errors outside the per-request handlers, such as the Autorun
                    // index read or the Close call. The open port is closed quietly; otherwise a
                    // message reports that nothing was read. Both paths clear portOpen.
                    if (comPort.IsOpen)
                    {
                        comPort.Close();
                        portOpen = false;
                        message_send = "";
                    }
                    else
                    {
                        Console.WriteLine(ex);
                        _continue = false;
                        MessageBox.Show("NOT BOARD RESPONDS/READ");
                        portOpen = false;
                    }
                }
            }
        }
        #endregion

        #region ReadOnly
        /// <summary>
        /// Logs text lines from the open port for about five seconds. The buffers are discarded
        /// before each line, so only data arriving after that point is read. ReadLine waits for a
        /// newline up to ReadTimeout, and a timeout ends the loop with a message. It closes the
        /// port but leaves portOpen as it was.
        /// </summary>
        public void readOnly()
        {
            string request = "";
            DateTime now = DateTime.Now;
            double seconds = 0;
            while (seconds <= 5)
            {
                try
                {
                    if (comPort.IsOpen)
                    {
                        comPort.DiscardInBuffer();
                        comPort.DiscardOutBuffer();
                        //Here I should read
                        request = comPort.ReadLine();
                        Console.WriteLine("ONLY: " + request);
                        // Take the seconds
                        seconds = DateTime.Now.Subtract(now).TotalSeconds;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("NOT READ");
                    break;
                }
            }
            comPort.Close();
        }
        #endregion

        #region method Read response with bits
        //Convert a hexadecimal string to its binary representation
        public string MessageReceivedToBinaries(string stringToBinaries)
        {
            // Parses the text as base 16 into an int, writes it in base 2, and pads with zeros to
            // four bits per hex digit, so "0D" gives "00001101". Up to eight hex digits fit in the
            // int; non-hex text throws FormatException.
            string hexValue = stringToBinaries;
            string binaryValue = Convert.ToString(Convert.ToInt32(hexValue, 16), 2).PadLeft(hexValue.Length * 4, '0');
            return binaryValue;
        }

        //Reverse the characters of a string
        public string reverseBiteString(string byteToReverse)
        {
            // Reverses the characters, e.g. "00001101" becomes "10110000", which puts bit 0 first.
            char[] charArray = byteToReverse.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        //Read response ChargerConfigurationStatus command
        public string ReadChargerConfigurationStatus(string messageReceived)
        {
            // Decodes a reply given as space-separated hex pairs, as ReadAll and ReadSingle
            // produce it. Pass one turns each non-empty token into a byte. Pass two walks the same
            // tokens, with j as the byte position, and writes the named items of
            // InitConfig.chargerConfigurationStatus_list, refreshing the ListBox on the UI thread
            // after each change. TrimStart removes the leading space, so Split gives no empty
            // first token.
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            // Sized by token count. A reply shorter than a field leaves that field's item
            // unchanged. A token that is not hex makes Convert.ToInt32 throw to the caller, which
            // for ReadAll means its read-error message.
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            int Instance = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            double maxChargingCurrent = 0;
            double batteryBankSize = 0;
            double type = 0;

            foreach (string queue in request_splitted)
            {

                if (queue != "")
                {
                    // The reversed copy is empty exactly when the token is, so it only serves as
                    // the empty test; the value comes from the original token.
                    char[] charArray = queue.ToCharArray();
                    Array.Reverse(charArray);

                    string strLineTrim = "";
                    strLineTrim = new string(charArray);
                    double value = 0;
                    if (strLineTrim != "")
                    {
                        // The byte cast keeps the low eight bits; the two-digit tokens built by
                        // the workers always fit.
                        value = Convert.ToInt32(queue, 16);
                        arrayBytes[i] = (byte)value;
                        i++;
                    }
                }
            }
            foreach (string queue in request_splitted)
            {
                if (queue != "")
                {
                    // Byte 0 is shown as two hex digits, byte 1 is mapped to an algorithm name,
                    // and byte 2 is not shown.
                    if (j == 0)
                    {
                        if (InitConfig.chargerConfigurationStatus_list.Any(o => o.Name == "Instance"))
                        {
                            var instanceConfig = InitConfig.chargerConfigurationStatus_list.First(o => o.Name == "Instance");

                            instanceConfig.Value = arrayBytes[j].ToString("X2") ?? "";
                            this.Dispatcher.Invoke(() =>
                            {
                                ChargerConfigurationStatusListBox.Items.Refresh();
                            });
                        }  
                    }
                    else if (j == 1)
                    {
                        if (j == 1)
                        {
                            // Byte 1 values 0..4, 249 and 250 have names; any other value shows
                            // "VALUE NOT CORRECT".
                            data2 = arrayBytes[j].ToString();
                            Instance = int.Parse(data2);
                        }

                        int instanceN = 1;
                        if (Instance == 0)
                        {
                            data2 = "Constant voltage";
                        }
                        else if (Instance == 1)
                        {
                            data2 = "Constant current";
                        }
                        else if (Instance == 2)
                        {
                            data2 = "3-Stage";
                        }
                        else if (Instance == 3)
                        {
                            data2 = "2-Stage";
                        }
                        else if (Instance == 4)
                        {
                            data2 = "Trickle";
                        }
                        else if (Instance == 249)
                        {
                            data2 = "Custom algorithm #2";
                        }
                        else if (Instance == 250)
                        {
                            data2 = "Custom algorithm #1";
                        }
                        else
                        {
                            data2 = "VALUE NOT CORRECT";
                        }

                        if (InitConfig.chargerConfigurationStatus_list.Any(o => o.Name == "Charging Algorithm"))
                        {
                            var chargingAlgorithm = InitConfig.chargerConfigurationStatus_list.First(o => o.Name == "Charging Algorithm");

                            chargingAlgorithm.Value = data2;
                            this.Dispatcher.Invoke(() =>
                            {
                                ChargerConfigurationStatusListBox.Items.Refresh();
                            });
                        }
                    }
                    else if (j == 3)
                    {
                        // Byte 3 holds bit fields. The binary string has bit 7 first, so iterating
                        // its reverse makes reverse equal to the bit number. Bits 2 and 3 are not
                        // shown.
                        returnMessageReceived = MessageReceivedToBinaries(arrayBytes[j].ToString("X2"));
                        int reverse = 0;
                        foreach (var binChar in returnMessageReceived.Reverse())
                        {
                            if (reverse == 0 || reverse == 1)
                            {
                                // data2 collects bit 0, then bit 1, so "01" means bit 0 clear and
                                // bit 1 set. Byte 0x02 gives "01" and the present text, 0x00 gives
                                // "00", and 0x01 gives "10", the incorrect-value text.
                                if (reverse == 0)
                                {
                                    data2 = binChar.ToString();
                                }
                                else if (reverse == 1)
                                {
                                    data2 += binChar.ToString();
                                    if (data2 == "00")
                                    {
                                        data2 = "No Battery Temperature sensor in use.";
                                    }
                                    else if (data2 == "01")
                                    {
                                        data2 = "Sensor is present and active";
                                    }
                                    else
                                    {
                                        data2 = "VALUE RECEIVED IS INCORRECT";
                                    }

                                    if (InitConfig.chargerConfigurationStatus_list.Any(o => o.Name == "Battery Sensor Present"))
                                    {
                                        var batterySensor = InitConfig.chargerConfigurationStatus_list.First(o => o.Name == "Battery Sensor Present");

                                        batterySensor.Value = data2.ToString();
                                        this.Dispatcher.Invoke(() =>
                                        {
                                            ChargerConfigurationStatusListBox.Items.Refresh();
                                        });
                                    }
                                }
                            }
                            else if (reverse >= 4 && reverse <= 7)
                            {

                                //Battery type: bits 4 to 7, bit 4 the lowest
                                data2 = binChar.ToString();
                                // type adds bit 4 × 1, bit 5 × 2, bit 6 × 4 and bit 7 × 8: byte
                                // 0x30 sets bits 4 and 5, giving 3, "Lithium-Iron-Phosphate". The
                                // item is also written at bits 4 to 6 with the bare bit digit, so
                                // only the name written at bit 7 remains.
                                if (reverse == 4)
                                {
                                    type = int.Parse(data2);
                                }
                                else if (reverse == 5)
                                {
                                    type += int.Parse(data2) * 2;
                                }
                                else if (reverse == 6)
                                {
                                    type += int.Parse(data2) * 4;
                                }
                                else if (reverse == 7)
                                {
                                    type += int.Parse(data2) * 8;
                                    // Values 0..3, 12 and 13 have names; 4..11, 14 and 15 show
                                    // "INCORRECT VALUE".
                                    if (type == 0)
                                    {
                                        data2 = "Flooded";
                                    }
                                    else if (type == 1)
                                    {
                                        data2 = "Gel";
                                    }
                                    else if (type == 2)
                                    {
                                        data2 = "AGM";
                                    }
                                    else if (type == 3)
                                    {
                                        data2 = "Lithium-Iron-Phosphate";
                                    }
                                    else if (type == 12 || type == 13)
                                    {
                                        data2 = "Reserved for Vendor-defined propietary types";
                                    }
                                    else
                                    {
                                        data2 = "INCORRECT VALUE";
                                    }
                                }

                                if (InitConfig.chargerConfigurationStatus_list.Any(o => o.Name == "Battery Type"))
                                {
                                    var batteryType = InitConfig.chargerConfigurationStatus_list.First(o => o.Name == "Battery Type");

                                    batteryType.Value = data2.ToString();
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        ChargerConfigurationStatusListBox.Items.Refresh();
                                    });
                                }
                            }
                            reverse++;
                        }
                    }
                    //Battery Bank Size requesting and receiving
                    else if (j == 4 || j == 5)
                    {
                        // Bytes 4 and 5 form a little-endian number, low byte first: 0x90, 0x01
                        // gives 144 + 256 = 400. The item is written only at byte 5, and only when
                        // the sum is at most 65530.
                        double multByAmp = 1;
                        if (j == 4)
                        {
                            batteryBankSize = arrayBytes[j];
                        }
                        else if (j == 5)
                        {
                            batteryBankSize += arrayBytes[j] * 256;
                        }

                        if (batteryBankSize >= 0 && batteryBankSize <= 65530)
                        {
                            if (j == 5)
                            {
                                data2 = (batteryBankSize * multByAmp).ToString();
                                if (InitConfig.chargerConfigurationStatus_list.Any(o => o.Name == "Battery Bank Size"))
                                {
                                    var batteryBankSizeItem = InitConfig.chargerConfigurationStatus_list.First(o => o.Name == "Battery Bank Size");

                                    batteryBankSizeItem.Value = data2;
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        ChargerConfigurationStatusListBox.Items.Refresh();
                                    });
                                }
                            }
                        }
                    }
                    //Maximum Charging Current (multiplied by 0.05)
                    else if (j == 6 || j == 7)
                    {
                        // Same little-endian pair, scaled by 0.05: 0x20, 0x03 gives 32 + 768 =
                        // 800, shown as 40 (800 × 0.05). The item is written at byte 7 when the
                        // raw sum passes the range test.
                        double multByAmp = 0.05;
                        if (j == 6)
                        {
                            maxChargingCurrent = arrayBytes[j];
                        }
                        else if (j == 7)
                        {
                            maxChargingCurrent += arrayBytes[j] * 256;
                        }

                        if (maxChargingCurrent >= -1600 && maxChargingCurrent <= 1612.5)
                        {
                            if (j == 7)
                            {
                                data2 = (maxChargingCurrent * multByAmp).ToString();
                                if (InitConfig.chargerConfigurationStatus_list.Any(o => o.Name == "Maximum Charging Current"))
                                {
                                    var maxChargingCurrentItem = InitConfig.chargerConfigurationStatus_list.First(o => o.Name == "Maximum Charging Current");

                                    maxChargingCurrentItem.Value = data2;
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        ChargerConfigurationStatusListBox.Items.Refresh();
                                    });
                                }
                            }
                        }
                    }
                    // j advances only for non-empty tokens, which keeps it equal to the byte
                    // index.
                    j++;
                }
            }
            // Entries left unfilled, because their tokens were empty, stay 0 and print as "00";
            // the returned text ends with a space.
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }
            Console.WriteLine(reverse_str);
            return reverse_str;
        }

        /// <summary>
        /// Decodes the configure command 2 read-back in the same two passes, writing
        /// InitConfig.chargerConfigureCommand2Output_list. Pass two counts every token, empty or
        /// not, so j matches the byte index when tokens are separated by single spaces, as in the
        /// workers' text. Byte 0 is shown as a label, bytes 1 and 2 as percentages, and byte 3 as
        /// amperes.
        /// </summary>
        public string ReadChargerConfigurationStatus2(string messageReceived)
        {
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double Instance = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            string responseComplete = "";

            foreach (string queue in request_splitted)
            {
                
                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }
            foreach (string queue in request_splitted)
            {
                
                // Byte 0 is not shown as a number: 0 reads "Invalid", 1..250 reads "Charger
                // Instance", and anything else shows the range text.
                if (j == 0)
                {
                    if (arrayBytes[j] == 0)
                    {
                        data2 = "Invalid";
                    }     
                    else if (arrayBytes[j] >= 1 && arrayBytes[j] <= 250)
                    {
                        data2 = "Charger Instance";
                    }
                    else
                    {
                        data2 = "Value incorrect(not 0 to 250 value)";
                    }

                    if (InitConfig.chargerConfigureCommand2Output_list.Any(o => o.Name == "Instance"))
                    {
                        var configure2Instance = InitConfig.chargerConfigureCommand2Output_list.First(o => o.Name == "Instance");

                        configure2Instance.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerConfigurationStats2Output_ListBox.Items.Refresh();
                        });
                    }
                    
                }
                //Maximum Charge Current as Percent (multiplied by 0.5)
                else if (j == 1)
                {
                    data2 = arrayBytes[j].ToString();
                    Instance = int.Parse(data2);
                    double multByAmp = 0.5;
                    // A byte in 0..250 is halved, e.g. 200 gives 100. Outside that range the raw
                    // number is still shown, because Instance is written rather than data2.
                    if (Instance >= 0 && Instance <= 250)
                    {
                        Instance = Instance * multByAmp;
                    }
                    else
                    {
                        data2 = "VALUE NOT CORRECT";
                    }

                    if (InitConfig.chargerConfigureCommand2Output_list.Any(o => o.Name == "Maximum charge current as percent"))
                    {
                        var useChargerMaxAmp = InitConfig.chargerConfigureCommand2Output_list.First(o => o.Name == "Maximum charge current as percent");

                        useChargerMaxAmp.Value = Instance.ToString();
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerConfigurationStats2Output_ListBox.Items.Refresh();
                        });
                    }
                }
                //Charge rate limit as percent of bank size (multiplied by 0.5)
                else if (j == 2)
                {
                    // Same half-percent scaling as byte 1: 0x64 (100) shows 50.
                    data2 = arrayBytes[j].ToString();
                    Instance = int.Parse(data2);
                    double multByAmp = 0.5;
                    if (Instance >= 0 && Instance <= 250)
                    {
                        Instance = Instance * multByAmp;
                    }
                    else
                    {
                        data2 = "VALUE NOT CORRECT";
                    }

                    if (InitConfig.chargerConfigureCommand2Output_list.Any(o => o.Name == "Charge rate limit as percent of bank size"))
                    {
                        var chargerRate = InitConfig.chargerConfigureCommand2Output_list.First(o => o.Name == "Charge rate limit as percent of bank size");

                        chargerRate.Value = Instance.ToString();
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerConfigurationStats2Output_ListBox.Items.Refresh();
                        });
                    }
                }
                //Shore Breaker Size
                else if (j == 3)
                {
                    // Shore breaker size is shown unscaled, e.g. 0x1E shows 30, matching how
                    // writeTest sends it.
                    data2 = arrayBytes[j].ToString();
                    Instance = int.Parse(data2);
                    double multByAmp = 1;
                    if (Instance >= 0 && Instance <= 250)
                    {
                        Instance = Instance * multByAmp;
                    }
                    else
                    {
                        data2 = "VALUE NOT CORRECT";
                    }

                    if (InitConfig.chargerConfigureCommand2Output_list.Any(o => o.Name == "Shore Breaker Size"))
                    {
                        var shoreBreaker = InitConfig.chargerConfigureCommand2Output_list.First(o => o.Name == "Shore Breaker Size");

                        shoreBreaker.Value = Instance.ToString();
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerConfigurationStats2Output_ListBox.Items.Refresh();
                        });
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }
            return reverse_str;

        }

        //Read response ChargerStatus command 
        public string ReadChargerStatus(string messageReceived)
        {
            // Decodes the charger status reply into InitConfig.chargerStatus_list: byte 0 as a
            // label, bytes 1-2 as charge voltage, bytes 3-4 as charge current, and byte 6 as the
            // operating state. Byte 5 and anything after byte 6 are not shown. Parsing follows
            // ReadChargerConfigurationStatus2.
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double IntVoltage = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            string responseComplete = "";


            foreach (string queue in request_splitted)
            {

                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }

            foreach (string queue in request_splitted)
            {

                // Byte 0 label: 0 gives "Invalid", 1..250 gives "Charger Instance", and 251..255
                // give the range text.
                if (j == 0)
                {
                    if (arrayBytes[j] == 0)
                    {
                        data2 = "Invalid";
                    }
                    else if (arrayBytes[j] >= 1 && arrayBytes[j] <= 250)
                    {
                        data2 = "Charger Instance";
                    }
                    else
                    {
                        data2 = "Value incorrect(not 0 to 250 value)";
                    }

                    if (InitConfig.chargerStatus_list.Any(o => o.Name == "Instance"))
                    {
                        var statusInstance = InitConfig.chargerStatus_list.First(o => o.Name == "Instance");

                        statusInstance.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerStatus_ListBox.Items.Refresh();
                        });
                    }
                }
                //Charge Voltage (multiplied by 0.05)
                else if (j == 1 || j == 2)
                {
                    // Little-endian, low byte first, times 0.05: 0x10, 0x01 gives 16 + 256 = 272,
                    // which is 13.6 volts. IntVoltage holds the running sum, and the first byte of
                    // each pair assigns it afresh.
                    if (j == 1)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            IntVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 2)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            IntVoltage += arrayBytes[j] * 256;
                        }

                        double chargerVoltage = IntVoltage * 0.05;

                        if (InitConfig.chargerStatus_list.Any(o => o.Name == "Charge Voltage"))
                        {
                            var chargeVoltage = InitConfig.chargerStatus_list.First(o => o.Name == "Charge Voltage");

                            chargeVoltage.Value = chargerVoltage.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                ChargerStatus_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //Charge Current (multiplied by 0.05)
                else if (j == 3 || j == 4)
                {
                    // Current uses the same pair scheme and reuses IntVoltage: 0xC8, 0x00 gives
                    // 200, which is 10 amperes (200 × 0.05).
                    if (j == 3)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            IntVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 4)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            IntVoltage += arrayBytes[j] * 256;
                        }

                        double chargerCurrent = IntVoltage * 0.05;

                        if (InitConfig.chargerStatus_list.Any(o => o.Name == "Charge Current"))
                        {
                            var chargeCurrent = InitConfig.chargerStatus_list.First(o => o.Name == "Charge Current");

                            chargeCurrent.Value = chargerCurrent.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                ChargerStatus_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //Operating State
                else if (j == 6)
                {
                    // Byte 6 maps 0..7 to state names; other values show "VALUE NOT CORRECT".
                    data2 = arrayBytes[j].ToString();
                    IntVoltage = int.Parse(data2);

                    if (IntVoltage == 0)
                    {
                        data2 = "Disable";
                    }
                    else if (IntVoltage == 1)
                    {
                        data2 = "Not charging";
                    }
                    else if (IntVoltage == 2)
                    {
                        data2 = "Bulk";
                    }
                    else if (IntVoltage == 3)
                    {
                        data2 = "Absorption";
                    }
                    else if (IntVoltage == 4)
                    {
                        data2 = "Overcgarge";
                    }
                    else if (IntVoltage == 5)
                    {
                        data2 = "Equalize";
                    }
                    else if (IntVoltage == 6)
                    {
                        data2 = "Float";
                    }
                    else if (IntVoltage == 7)
                    {
                        data2 = "Constant voltage/Current";

                    }
                    else
                    {
                        data2 = "VALUE NOT CORRECT";
                    }

                    if (InitConfig.chargerStatus_list.Any(o => o.Name == "Operating State"))
                    {
                        var operatingState = InitConfig.chargerStatus_list.First(o => o.Name == "Operating State");

                        operatingState.Value = data2.ToString();
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerStatus_ListBox.Items.Refresh();
                        });
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;
        }

        //Read response ChargerACStatus1 command 
        public string ReadChargerACStatus1(string messageReceived)
        {
            // Decodes charger AC status 1 into InitConfig.chargerACStatus1_list. Byte 0 is shown
            // as decimal, bytes 1-2 as RMS voltage and bytes 3-4 as RMS current (each
            // little-endian × 0.05), and bytes 5-6 go to Frequency. Token parsing matches
            // ReadChargerStatus.
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double IntVoltage = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            string responseComplete = "";

            foreach (string queue in request_splitted)
            {

                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }

            foreach (string queue in request_splitted)
            {

                // Byte 0 is shown as its decimal value, with no range check or label.
                if (j == 0)
                {
                    data2 = arrayBytes[j].ToString();

                    if (InitConfig.chargerACStatus1_list.Any(o => o.Name == "Instance"))
                    {
                        var instanceChargerACStatus1 = InitConfig.chargerACStatus1_list.First(o => o.Name == "Instance");

                        instanceChargerACStatus1.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerACStatus1_ListBox.Items.Refresh();
                        });
                    }
                }
                //RMS Voltage (multiplied by 0.05)
                else if (j == 1 || j == 2)
                {
                    // Example: 0x60, 0x09 gives 96 + 2304 = 2400, which is 120 volts (2400 ×
                    // 0.05).
                    if (j == 1)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            IntVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 2)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            IntVoltage += arrayBytes[j] * 256;
                        }

                        double rmsVoltage = IntVoltage * 0.05;

                        if (InitConfig.chargerACStatus1_list.Any(o => o.Name == "RMS Voltage"))
                        {
                            var rmsVoltageChargerACStatus1 = InitConfig.chargerACStatus1_list.First(o => o.Name == "RMS Voltage");

                            rmsVoltageChargerACStatus1.Value = rmsVoltage.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                ChargerACStatus1_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //RMS Current (multiplied by 0.05)
                else if (j == 3 || j == 4)
                {
                    // Same pair scheme: 0x64, 0x00 gives 100, which is 5 amperes.
                    if (j == 3)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            IntVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 4)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            IntVoltage += arrayBytes[j] * 256;
                        }
                        double rmsCurrent = IntVoltage * 0.05;

                        if (InitConfig.chargerACStatus1_list.Any(o => o.Name == "RMS Current"))
                        {
                            var rmsCurrentChargerACStatus1 = InitConfig.chargerACStatus1_list.First(o => o.Name == "RMS Current");

                            rmsCurrentChargerACStatus1.Value = rmsCurrent.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                ChargerACStatus1_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //Frequency
                else if (j == 5 || j == 6)
                {
                    data2 = arrayBytes[j].ToString();
                    double frequencyByte = arrayBytes[j];
                    if (j == 5)
                    {
                        if (frequencyByte >= 0 && frequencyByte <= 500)
                        {
                            IntVoltage = int.Parse(data2);
                        }
                        else
                        {
                            data2 = "Incorrect Value";
                        }
                    }
                    else if (j == 6)
                    {
                        if (frequencyByte >= 0 && frequencyByte <= 500)
                        {
                            IntVoltage += frequencyByte;
                        }
                        else
                        {
                            data2 = "Incorrect Value";
                        }
                    }

                    if (InitConfig.chargerACStatus1_list.Any(o => o.Name == "Frequency"))
                    {
                        var frequencyChargerACStatus1 = InitConfig.chargerACStatus1_list.First(o => o.Name == "Frequency");

                        frequencyChargerACStatus1.Value = data2.ToString();
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerACStatus1_ListBox.Items.Refresh();
                        });
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;
        }

        //Read response ChargerACStatus2 command
        public string ReadChargerACStatus2(string messageReceived)
        {
            // Decodes charger AC status 2 into InitConfig.chargerACStatus2_list. Byte 0 is shown
            // as decimal. Little-endian pairs 1-2, 3-4 and 5-6 give peak voltage, peak current and
            // ground current, each × 0.05. Byte 7 alone gives capacity × 0.05. Each pair has its
            // own running sum.
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double Instance = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            double peakVoltage = 0;
            double peakCurrent = 0;
            double peakGroundCurrent = 0;
            double peakCapacity = 0;

            foreach (string queue in request_splitted)
            {

                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }

            foreach (string queue in request_splitted)
            {

                if (j == 0)
                {
                    data2 = arrayBytes[j].ToString();

                    if (InitConfig.chargerACStatus2_list.Any(o => o.Name == "Instance"))
                    {
                        var instanceChargerACStatus2 = InitConfig.chargerACStatus2_list.First(o => o.Name == "Instance");

                        instanceChargerACStatus2.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerACStatus2_ListBox.Items.Refresh();
                        });
                    }
                }
                //Peak Voltage (multiplied by 0.05)
                else if (j == 1 || j == 2)
                {
                    // 0x60, 0x09 gives 2400, shown as 120 volts, the same arithmetic as the RMS
                    // voltage of AC status 1.
                    if (j == 1)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            peakVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 2)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakVoltage += arrayBytes[j] * 256;
                        }
                        double voltagePeakChargerACStat2 = peakVoltage * 0.05;

                        if (InitConfig.chargerACStatus2_list.Any(o => o.Name == "Peak Voltage"))
                        {
                            var peakVoltageChargerACStatus = InitConfig.chargerACStatus2_list.First(o => o.Name == "Peak Voltage");

                            peakVoltageChargerACStatus.Value = voltagePeakChargerACStat2.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                ChargerACStatus2_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //Peak Current (multiplied by 0.05)
                else if (j == 3 || j == 4)
                {
                    if (j == 3)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            peakCurrent = int.Parse(data2);
                        }
                    }
                    else if (j == 4)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakCurrent += arrayBytes[j] * 256;
                        }
                        double currentPeakChargerACStat2 = peakCurrent * 0.05;

                        if (InitConfig.chargerACStatus2_list.Any(o => o.Name == "Peak Current"))
                        {
                            var peakCurrentChargerACStatus = InitConfig.chargerACStatus2_list.First(o => o.Name == "Peak Current");

                            peakCurrentChargerACStatus.Value = currentPeakChargerACStat2.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                ChargerACStatus2_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //Ground Current
                else if (j == 5 || j == 6)
                {
                    // Ground current: 0x0A, 0x00 gives 10, which is 0.5 amperes.
                    if (j == 5)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            peakGroundCurrent = int.Parse(data2);
                        }
                    }
                    else if (j == 6)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakGroundCurrent += arrayBytes[j] * 256;
                        }
                        double groundCurrentChargerACStat2 = peakGroundCurrent * 0.05;

                        if (InitConfig.chargerACStatus2_list.Any(o => o.Name == "Ground Current"))
                        {
                            var groundCurrentChargerACStatus = InitConfig.chargerACStatus2_list.First(o => o.Name == "Ground Current");

                            groundCurrentChargerACStatus.Value = groundCurrentChargerACStat2.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                ChargerACStatus2_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //Capacity
                else if (j == 7)
                {
                    // Capacity is one byte scaled by 0.05: 0xC8 (200) gives 10.
                    data2 = arrayBytes[j].ToString();
                    peakCapacity = int.Parse(data2);

                    double capacityChargerACStatus = peakCapacity * 0.05;
                    if (InitConfig.chargerACStatus2_list.Any(o => o.Name == "Capacity"))
                    {
                        var capacityChargerACStatus2 = InitConfig.chargerACStatus2_list.First(o => o.Name == "Capacity");

                        capacityChargerACStatus2.Value = capacityChargerACStatus.ToString();
                        this.Dispatcher.Invoke(() =>
                        {
                            ChargerACStatus2_ListBox.Items.Refresh();
                        });
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;

        }

        //Read response DCSourceStatus1
        public string ReadDCSourceStatus1(string messageReceived)
        {
            // Decodes DC source status 1 into InitConfig.DCSourceStatus1_list. Byte 0 is not
            // shown, byte 1 becomes a priority name, bytes 2-3 give a little-endian voltage ×
            // 0.05, and bytes 4-7 give a four-byte little-endian current × 0.05.
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double Instance = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            double peakVoltage = 0;
            double peakCurrent = 0;
            double peakGroundCurrent = 0;
            double peakCapacity = 0;

            foreach (string queue in request_splitted)
            {

                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }

            foreach (string queue in request_splitted)
            {
                
                // Priority values outside the listed multiples of 20 keep data2 as the byte's
                // decimal text, so 30 shows "30".
                if (j == 1)
                {
                    data2 = arrayBytes[j].ToString();
                    int priority = int.Parse(data2);
                    if (priority == 0)
                    {
                        data2 = "No priority, always reporting";
                    }
                    else if (priority == 20)
                    {
                        data2 = "Voltmeter";
                    }
                    else if (priority == 40)
                    {
                        data2 = "Voltmeter/Ammeter";
                    }
                    else if (priority == 60)
                    {
                        data2 = "Inverter";
                    }
                    else if (priority == 80)
                    {
                        data2 = "Charger";
                    }
                    else if (priority == 100)
                    {
                        data2 = "Inverter/Charger";
                    }
                    else if (priority == 120)
                    {
                        data2 = "Battery SOC/BMS device";
                    }

                    if (InitConfig.DCSourceStatus1_list.Any(o => o.Name == "Device Priority"))
                    {
                        var devicePriorityDCSourceStatus1 = InitConfig.DCSourceStatus1_list.First(o => o.Name == "Device Priority");

                        devicePriorityDCSourceStatus1.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            DCSourceStatus1_ListBox.Items.Refresh();
                        });
                    }
                }
                //DC Voltage (multiplied by 0.05)
                else if (j == 2 || j == 3)
                {
                    // Voltage pair: 0x00, 0x01 gives 256, shown as 12.8 (256 × 0.05).
                    if (j == 2)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            peakVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 3)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakVoltage += arrayBytes[j] * 256;
                        }
                        double voltagePeakChargerACStat2 = peakVoltage * 0.05;

                        if (InitConfig.DCSourceStatus1_list.Any(o => o.Name == "DC Voltage"))
                        {
                            var dcVoltageDCSourceStatus1 = InitConfig.DCSourceStatus1_list.First(o => o.Name == "DC Voltage");

                            dcVoltageDCSourceStatus1.Value = voltagePeakChargerACStat2.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                DCSourceStatus1_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //DC Current
                else if (j == 4 || j == 5 || j == 6 || j == 7)
                {
                    // Four bytes, low first: b4 + b5 × 256 + b6 × 65536 + b7 × 16777216. The last
                    // factor is a double, so a b7 of up to 255 cannot overflow int arithmetic.
                    // Example: 0x10, 0x27, 0x00, 0x00 gives 16 + 9984 = 10000, shown as 500.
                    if (j == 4)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            peakCurrent = int.Parse(data2);
                        }
                    }
                    else if (j == 5)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakCurrent += arrayBytes[j] * 256;
                        }
                    }
                    else if (j == 6)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakCurrent += arrayBytes[j] * 65536;
                        }
                    }
                    else if (j == 7)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakCurrent += arrayBytes[j] * 16777216.0;

                        }

                        double currentPeakChargerACStat2 = peakCurrent * 0.05;
                        
                        if (InitConfig.DCSourceStatus1_list.Any(o => o.Name == "DC Current"))
                        {
                            var dcCurrentDCSourceStatus1 = InitConfig.DCSourceStatus1_list.First(o => o.Name == "DC Current");

                            dcCurrentDCSourceStatus1.Value = currentPeakChargerACStat2.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                DCSourceStatus1_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;
        }

        //Read response DCSourceStatus2
        public string ReadDCSourceStatus2(string messageReceived)
        {
            // Decodes DC source status 2 into InitConfig.DCSourceStatus2_list: byte 1 becomes a
            // priority name and bytes 2-3 the source temperature; byte 0 and later bytes are not
            // shown.
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double Instance = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            double peakVoltage = 0;
            double peakCurrent = 0;
            double peakGroundCurrent = 0;
            double peakCapacity = 0;

            foreach (string queue in request_splitted)
            {

                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }

            foreach (string queue in request_splitted)
            {
                
                // Same priority table as ReadDCSourceStatus1; values not listed show as the
                // decimal number.
                if (j == 1)
                {
                    data2 = arrayBytes[j].ToString();
                    int priority = int.Parse(data2);
                    if (priority == 0)
                    {
                        data2 = "No priority, always reporting";
                    }
                    else if (priority == 20)
                    {
                        data2 = "Voltmeter";
                    }
                    else if (priority == 40)
                    {
                        data2 = "Voltmeter/Ammeter";
                    }
                    else if (priority == 60)
                    {
                        data2 = "Inverter";
                    }
                    else if (priority == 80)
                    {
                        data2 = "Charger";
                    }
                    else if (priority == 100)
                    {
                        data2 = "Inverter/Charger";
                    }
                    else if (priority == 120)
                    {
                        data2 = "Battery SOC/BMS device";
                    }

                    if (InitConfig.DCSourceStatus2_list.Any(o => o.Name == "Device Priority"))
                    {
                        var devicePriorityDCSourceStatus2 = InitConfig.DCSourceStatus2_list.First(o => o.Name == "Device Priority");

                        devicePriorityDCSourceStatus2.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            DCSourceStatus2_ListBox.Items.Refresh();
                        });
                    }
                }
                //Source Temperature (multiplied by 0.03125)
                else if (j == 2 || j == 3)
                {
                    // Little-endian pair times 0.03125 (1/32): 0x20, 0x03 gives 800, shown as 25.
                    // The variable named peakCurrent holds this temperature sum.
                    if (j == 2)
                    {
                        if (arrayBytes[j] >= -273 && arrayBytes[j] <= 1735)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            peakCurrent = int.Parse(data2);
                        }
                    }
                    else if (j == 3)
                    {
                        if (arrayBytes[j] >= -273 && arrayBytes[j] <= 1735)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakCurrent += arrayBytes[j] * 256;
                        }
                        double currentPeakChargerACStat2 = peakCurrent * 0.03125;

                        if (InitConfig.DCSourceStatus2_list.Any(o => o.Name == "Source Temperature"))
                        {
                            var dcCurrentDCSourceStatus2 = InitConfig.DCSourceStatus2_list.First(o => o.Name == "Source Temperature");

                            dcCurrentDCSourceStatus2.Value = currentPeakChargerACStat2.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                DCSourceStatus2_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;

        }

        //Read response InverterACStatus1
        public string ReadInverterACStatus1(string messageReceived)
        {

            // Same layout and decoding as ReadChargerACStatus1, writing
            // InitConfig.inverterACStatus1_list and refreshing InverterACStatus1_ListBox.
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double IntVoltage = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            string responseComplete = "";

            foreach (string queue in request_splitted)
            {

                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }

            foreach (string queue in request_splitted)
            {

                if (j == 0)
                {
                    data2 = arrayBytes[j].ToString();

                    if (InitConfig.inverterACStatus1_list.Any(o => o.Name == "Instance"))
                    {
                        var instanceInverterACStatus1 = InitConfig.inverterACStatus1_list.First(o => o.Name == "Instance");

                        instanceInverterACStatus1.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            InverterACStatus1_ListBox.Items.Refresh();
                        });
                    }
                }
                //RMS Voltage (multiplied by 0.05)
                else if (j == 1 || j == 2)
                {
                    // Example: 0x60, 0x09 gives 2400, which is 120 volts.
                    if (j == 1)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            IntVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 2)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            IntVoltage += arrayBytes[j] * 256;
                        }
                        double rms_Voltage = IntVoltage * 0.05;

                        if (InitConfig.inverterACStatus1_list.Any(o => o.Name == "RMS Voltage"))
                        {
                            var rmsVoltageInverterACStatus1 = InitConfig.inverterACStatus1_list.First(o => o.Name == "RMS Voltage");

                            rmsVoltageInverterACStatus1.Value = rms_Voltage.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                InverterACStatus1_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //RMS Current (multiplied by 0.05)
                else if (j == 3 || j == 4)
                {
                    // Current pair: 0x64, 0x00 gives 100, which is 5 amperes.
                    if (j == 3)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            IntVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 4)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            IntVoltage += arrayBytes[j] * 256;
                        }
                        double rms_Current = IntVoltage * 0.05;

                        if (InitConfig.inverterACStatus1_list.Any(o => o.Name == "RMS Current"))
                        {
                            var rmsCurrentInverterACStatus1 = InitConfig.inverterACStatus1_list.First(o => o.Name == "RMS Current");

                            rmsCurrentInverterACStatus1.Value = rms_Current.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                InverterACStatus1_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //Frequency
                else if (j == 5 || j == 6)
                {
                    data2 = arrayBytes[j].ToString();
                    double frequencyByte = arrayBytes[j];
                    if (j == 5)
                    {
                        if (frequencyByte >= 0 && frequencyByte <= 500)
                        {
                            IntVoltage = int.Parse(data2);
                        }
                        else
                        {
                            data2 = "Incorrect Value";
                        }
                    }
                    else if (j == 6)
                    {
                        if (frequencyByte >= 0 && frequencyByte <= 500)
                        {
                            IntVoltage += frequencyByte;
                        }
                        else
                        {
                            data2 = "Incorrect Value";
                        }
                    }

                    if (InitConfig.inverterACStatus1_list.Any(o => o.Name == "Frequency"))
                    {
                        var frequencyChargerACStatus1 = InitConfig.inverterACStatus1_list.First(o => o.Name == "Frequency");

                        frequencyChargerACStatus1.Value = data2.ToString();
                        this.Dispatcher.Invoke(() =>
                        {
                            InverterACStatus1_ListBox.Items.Refresh();
                        });
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;
        }

        //Read response InverterACStatus3
        public string ReadInverterACStatus3(string messageReceived)
        {

            // Decodes inverter AC status 3. Byte 0 is shown as the instance in decimal, byte 1 is
            // not shown, and bytes 2-3 form a little-endian real power shown unscaled.
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double IntVoltage = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            string responseComplete = "";

            foreach (string queue in request_splitted)
            {

                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }

            foreach (string queue in request_splitted)
            {

                // Byte 0 is shown as decimal with no label, as in the AC status 1 decoders.
                if (j == 0)
                {
                    data2 = arrayBytes[j].ToString();

                    if (InitConfig.inverterACStatus3_list.Any(o => o.Name == "Instance"))
                    {
                        var instanceInverterACStatus = InitConfig.inverterACStatus3_list.First(o => o.Name == "Instance");

                        instanceInverterACStatus.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            InverterACStatus3_ListBox.Items.Refresh();
                        });
                    }
                }
                //Real Power
                else if (j == 2 || j == 3)
                {
                    // Example: 0xE8, 0x03 gives 232 + 768 = 1000.
                    if (j == 2)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFA)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            IntVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 3)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFA)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            IntVoltage += arrayBytes[j] * 256;
                        }
                        double rms_Power = IntVoltage * 1;

                        if (InitConfig.inverterACStatus3_list.Any(o => o.Name == "Real Power"))
                        {
                            var realPowerInverterACStatus1 = InitConfig.inverterACStatus3_list.First(o => o.Name == "Real Power");

                            realPowerInverterACStatus1.Value = rms_Power.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                InverterACStatus3_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;
        }

        //Read response InverterDCStatus
        public string ReadInverterDCStatus(string messageReceived)
        {
            // Decodes inverter DC status into InitConfig.inverterDCStatus_list. Bytes 1-2 give DC
            // voltage and bytes 3-4 give DC current, each little-endian × 0.05; the current goes
            // to the item named "DC Amperage".
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double Instance = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            double peakVoltage = 0;
            double peakCurrent = 0;
            double peakGroundCurrent = 0;
            double peakCapacity = 0;

            foreach (string queue in request_splitted)
            {

                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }

            foreach (string queue in request_splitted)
            {
                
                // Byte 0 is shown as a label; 0 counts as incorrect here, whereas
                // ReadInverterStatus shows 0 as "All".
                if (j == 0)
                {
                    data2 = arrayBytes[j].ToString();
                    int instance = int.Parse(data2);
                    if (instance >= 1 && instance <= 250)
                    {
                        data2 = "Inverter instance";
                    }
                    else
                    {
                        data2 = "Incorrect value";
                    }

                    if (InitConfig.inverterDCStatus_list.Any(o => o.Name == "Instance"))
                    {
                        var instanceInverterDCStatus = InitConfig.inverterDCStatus_list.First(o => o.Name == "Instance");

                        instanceInverterDCStatus.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            InverterDCStatus_ListBox.Items.Refresh();
                        });
                    }
                }
                //DC Voltage
                else if (j == 1 || j == 2)
                {
                    // Voltage pair: 0x00, 0x01 gives 256, shown as 12.8.
                    if (j == 1)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            peakVoltage = int.Parse(data2);
                        }
                    }
                    else if (j == 2)
                    {
                        if (arrayBytes[j] >= 0x0000 && arrayBytes[j] <= 0xFFFF)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakVoltage += arrayBytes[j] * 256;
                        }
                        double voltagePeakChargerACStat2 = peakVoltage * 0.05;

                        if (InitConfig.inverterDCStatus_list.Any(o => o.Name == "DC Voltage"))
                        {
                            var dcVoltageInverterDCStatus = InitConfig.inverterDCStatus_list.First(o => o.Name == "DC Voltage");

                            dcVoltageInverterDCStatus.Value = voltagePeakChargerACStat2.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                InverterDCStatus_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                //DC Current
                else if (j == 3 || j == 4)
                {
                    // Current pair: 0xC8, 0x00 gives 200, shown as 10.
                    if (j == 3)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp = arrayBytes[j].ToString("X2");
                            data2 = arrayBytes[j].ToString();
                            peakCurrent = int.Parse(data2);
                        }
                    }
                    else if (j == 4)
                    {
                        if (arrayBytes[j] >= -1600 && arrayBytes[j] <= 1612.5)
                        {
                            temp += arrayBytes[j].ToString("X2");
                            peakCurrent += arrayBytes[j] * 256;
                        }
                        double currentPeakChargerACStat2 = peakCurrent * 0.05;

                        if (InitConfig.inverterDCStatus_list.Any(o => o.Name == "DC Amperage"))
                        {
                            var dcAmperageInverterDCStatus = InitConfig.inverterDCStatus_list.First(o => o.Name == "DC Amperage");

                            dcAmperageInverterDCStatus.Value = currentPeakChargerACStat2.ToString();
                            this.Dispatcher.Invoke(() =>
                            {
                                InverterDCStatus_ListBox.Items.Refresh();
                            });
                        }
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;

        }

        //Read response InverterStatus
        public string ReadInverterStatus(string messageReceived)
        {
            // Decodes inverter status into InitConfig.inverterStatus_list, using byte 0 for the
            // instance and byte 1 for the state.
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            int j = 0;
            double IntVoltage = 0;
            string returnMessageReceived = "";
            string data2 = "";
            string reverse_str = "";
            string temp = "";
            string temp2 = "";
            string responseComplete = "";

            foreach (string queue in request_splitted)
            {

                char[] charArray = queue.ToCharArray();
                Array.Reverse(charArray);

                string strLineTrim = "";
                strLineTrim = new string(charArray);

                double value = 0;
                if (strLineTrim != "")
                {
                    value = Convert.ToInt32(queue, 16);
                    arrayBytes[i] = (byte)value;
                    i++;
                }
            }

            foreach (string queue in request_splitted)
            {

                if (j == 0)
                {
                    data2 = arrayBytes[j].ToString();

                    int instanceValue = int.Parse(data2);

                    // Byte 0: 0 shows "All", 1..250 shows the number, and 251..255 show "Incorrect
                    // value".
                    if (instanceValue >= 0 && instanceValue <= 250)
                    {
                        if (instanceValue == 0)
                        {
                            data2 = "All";
                        }
                        else
                        {
                            data2 = instanceValue.ToString();
                        }
                    }
                    else
                    {
                        data2 = "Incorrect value";
                    }

                    if (InitConfig.inverterStatus_list.Any(o => o.Name == "Instance"))
                    {
                        var instanceInverterStatus = InitConfig.inverterStatus_list.First(o => o.Name == "Instance");

                        instanceInverterStatus.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            InverterStatus_ListBox.Items.Refresh();
                        });
                    }
                }
                //Status
                else if (j == 1)
                {
                    data2 = arrayBytes[j].ToString();
                    double IntVoltageOperatingState = arrayBytes[j];

                    // Byte 1 values 0..5 have names; any other value shows "Incorrect Value".
                    if (IntVoltageOperatingState == 0)
                    {
                        data2 = "Disabled";
                    }
                    else if (IntVoltageOperatingState == 1)
                    {
                        data2 = "Invert";
                    }
                    else if (IntVoltageOperatingState == 2)
                    {
                        data2 = "AC passthru";
                    }
                    else if (IntVoltageOperatingState == 3)
                    {
                        data2 = "APS Only";
                    }
                    else if (IntVoltageOperatingState == 4)
                    {
                        data2 = "Load sense (Unit is waiting for a load)";

                    }
                    else if (IntVoltageOperatingState == 5)
                    {
                        data2 = "Waiting to invert";
                    }
                    else
                    {
                        data2 = "Incorrect Value";
                    }
                    if (InitConfig.inverterStatus_list.Any(o => o.Name == "Status"))
                    {
                        var statusInverter = InitConfig.inverterStatus_list.First(o => o.Name == "Status");

                        statusInverter.Value = data2;
                        this.Dispatcher.Invoke(() =>
                        {
                            InverterStatus_ListBox.Items.Refresh();
                        });
                    }
                }
                j++;
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;
        }

        //Read response ProductID
        public string ReadProductID(string messageReceived)
        {
            // Parses tokens to bytes as the other decoders do. Zero bytes, including any left
            // unfilled at the end of the array, are dropped before the ASCII conversion, so " 41
            // 42 00" gives "AB".
            string request = messageReceived.TrimStart(' ');
            string[] request_splitted = request.Split(' ');
            byte[] arrayBytes = new byte[request_splitted.Count()];
            int i = 0;
            string data2 = "";
            string reverse_str = "";

            foreach (string queue in request_splitted)
            {
                if (queue != "")
                {
                    arrayBytes[i] = (byte)Convert.ToInt32(queue, 16);
                    i++;
                }
            }

            // Each non-zero byte is one ASCII character. The four '*'-delimited fields stay as
            // one text.
            data2 = Encoding.ASCII.GetString(arrayBytes.Where(o => o != 0).ToArray());

            if (InitConfig.productID_list.Any(o => o.Name == "Product ID"))
            {
                var productIDItem = InitConfig.productID_list.First(o => o.Name == "Product ID");

                productIDItem.Value = data2;
                this.Dispatcher.Invoke(() =>
                {
                    ProductIDListBox.Items.Refresh();
                });
            }
            foreach (byte mReceived in arrayBytes)
            {
                reverse_str += mReceived.ToString("X2") + " ";
            }

            return reverse_str;
        }
        #endregion

        #region ReadSingle
        //Method to read the command just request
        public void ReadSingle2(List<string> list, int duration)
        {
            // Variant of ReadSingle. Each frame goes out as data bytes only, since the output
            // array has length / 2 entries and no slot for a checksum. Replies are read as text
            // lines with ReadLine and only logged.
            string request = "";
            string readFrame = "7E3800AF3900229D032B1F06000200CE0A";
            string overrunHertzStringResponse = "";
            int i = 0;
            int message_length = readFrame.Count();
            byte[] message_receiveForRead = new byte[message_length];
            byte[] message_receiveResponse = new byte[message_length / 2];
            byte highPart, lowPart, character;
            byte crc = 0;
            byte crcMessage = 0;
            if (comPort.IsOpen)
            {
                comPort.DiscardInBuffer();
                comPort.DiscardOutBuffer();

                try
                {
                    foreach (string requestRead in list)
                    {
                        i = 0;
                        message_length = requestRead.Count();
                        message_receiveForRead = new byte[message_length];
                        message_receiveResponse = new byte[message_length / 2];

                        Console.WriteLine("SEND MESSAGE: " + requestRead);

                        foreach (char messageChar in requestRead)
                        {
                            byte hexChar = (byte)messageChar;
                            message_receiveForRead[i] = hexChar;
                            i++;
                        }

                        int j = 0;
                        for (j = 0; j < requestRead.Count(); j += 2)
                        {
                            highPart = (byte)(message_receiveForRead[j] <= 0x39 ? message_receiveForRead[j] - 0x30 : message_receiveForRead[j] - 0x37);
                            lowPart = (byte)(message_receiveForRead[j + 1] <= 0x39 ? message_receiveForRead[j + 1] - 0x30 : message_receiveForRead[j + 1] - 0x37);
                            character = (byte)(((highPart & 0xff) << 4) + (lowPart & 0xff));
                            message_receiveResponse[j / 2] = character;
                            if (j == 0)
                            {
                                crc = character;
                                crcMessage = crc;
                            }
                            else
                            {
                                crc ^= character;
                            }

                        }

                        //Write with array bytes
                        comPort.Write(message_receiveResponse, 0, message_receiveResponse.Length);
                        Thread.Sleep(50);

                        // Everything inside this Invoke, including the ReadLine calls that wait
                        // for data, runs on the UI thread, and this worker waits until it returns.
                        this.Dispatcher.Invoke(() =>
                        {
                            if (Autorun_combobox.SelectedIndex != -1)
                            {
                                DateTime now = DateTime.Now;
                                double seconds = 0;
                                // With an interval chosen, lines are appended to one string until
                                // durationAutorun seconds have passed. A failed read shows a
                                // message, and the loop goes on.
                                while (seconds <= durationAutorun)
                                {
                                    if (seconds > durationAutorun)
                                    {
                                        Console.WriteLine("FINISH");
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Take the seconds
                                            seconds = DateTime.Now.Subtract(now).TotalSeconds;
                                            //Here I should read
                                            request = comPort.ReadLine();
                                            byte[] requestValue = System.Text.Encoding.ASCII.GetBytes(request);
                                            foreach (byte s in requestValue)
                                            {
                                                int asciiChar = Convert.ToInt32(s);
                                                overrunHertzStringResponse += String.Format(" {0:X2}", asciiChar);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("NOT READING");
                                        }
                                    }
                                }
                                Console.WriteLine("MESSAGE: " + overrunHertzStringResponse);
                                Console.WriteLine();
                            }

                            else
                            {
                                try
                                {

                                    //Here I should read
                                    request = comPort.ReadLine();
                                    byte[] requestValue = System.Text.Encoding.ASCII.GetBytes(request);
                                    foreach (byte s in requestValue)
                                    {
                                        int asciiChar = Convert.ToInt32(s);
                                        overrunHertzStringResponse += String.Format(" {0:X2}", asciiChar);
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                                Console.WriteLine("MESSAGE: " + overrunHertzStringResponse);
                            }
                        });
                    }
                    comPort.Close();
                    portOpen = false;
                }
                catch (Exception ex)
                {
                    if (comPort.IsOpen)
                    {
                        comPort.Close();
                        portOpen = false;
                        message_send = "";
                    }
                    else
                    {
                        Console.WriteLine(ex);
                        _continue = false;
                        MessageBox.Show("NOT BOARD RESPONDS/READ");
                        portOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sends the one frame from readSingleTest with its checksum and reads the reply. Without
        /// Autorun, the reply goes to the decoder chosen by the same flag order as readSingleTest.
        /// With Autorun, it keeps reading without resending until durationAutorun seconds pass, and
        /// only logs the collected text.
        /// </summary>
        public void ReadSingle(List<string> list, int duration)
        {
            string request = "";
            string readFrame = "7E3800AF3900229D032B1F06000200CE0A";
            string overrunHertzStringResponse = "";
            int i = 0;
            int message_length = readFrame.Count();
            byte[] message_receiveForRead = new byte[message_length];
            // Room for the data bytes plus the checksum, as in writeSingle.
            byte[] message_receiveResponse = new byte[message_length / 2 + 1];
            byte highPart, lowPart, character;
            byte crc = 0;
            byte crcMessage = 0;
            if (comPort.IsOpen)
            {
                comPort.DiscardInBuffer();
                comPort.DiscardOutBuffer();

                try
                {
                    // readSingleTest puts at most one frame in the list. An empty list sends
                    // nothing, closes the port and still clears the flags.
                    foreach (string requestRead in list)
                    {
                        i = 0;
                        message_length = requestRead.Count();
                        message_receiveForRead = new byte[message_length];
                        message_receiveResponse = new byte[message_length / 2 + 1];

                        Console.WriteLine("MESSAGE SEND: " + requestRead);

                        foreach (char messageChar in requestRead)
                        {
                            byte hexChar = (byte)messageChar;
                            message_receiveForRead[i] = hexChar;
                            i++;
                        }

                        int j = 0;
                        for (j = 0; j < requestRead.Count(); j += 2)
                        {
                            highPart = (byte)(message_receiveForRead[j] <= 0x39 ? message_receiveForRead[j] - 0x30 : message_receiveForRead[j] - 0x37);
                            lowPart = (byte)(message_receiveForRead[j + 1] <= 0x39 ? message_receiveForRead[j + 1] - 0x30 : message_receiveForRead[j + 1] - 0x37);
                            character = (byte)(((highPart & 0xff) << 4) + (lowPart & 0xff));
                            message_receiveResponse[j / 2] = character;
                            crc ^= message_receiveResponse[j / 2];
                        }
                        message_receiveResponse[j / 2] = crc;

                        //Write with array bytes
                        comPort.Write(message_receiveResponse, 0, message_receiveResponse.Length);
                        Thread.Sleep(50);
                        // The reads stay on this worker thread; only the Autorun box is read on
                        // the UI thread.
                        int autorunIndex = this.Dispatcher.Invoke(() => Autorun_combobox.SelectedIndex);
                        {
                            // autorunIndex was read on the UI thread above. -1 means no interval,
                            // which gives one read and a decode.
                            if (autorunIndex != -1)
                            {
                                DateTime now = DateTime.Now;
                                double seconds = 0;
                                while (seconds <= durationAutorun)
                                {
                                    if (seconds > durationAutorun)
                                    {
                                        Console.WriteLine("FINISH");
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Take the seconds
                                            seconds = DateTime.Now.Subtract(now).TotalSeconds;
                                            //Here I should read
                                            var bufferres = new byte[i];
                                            int readBytes = comPort.Read(bufferres, 0, i);
                                            request = readBytes.ToString();
                                            foreach (byte s in bufferres)
                                            {
                                                int asciiChar = Convert.ToInt32(s);
                                                overrunHertzStringResponse += String.Format(" {0:X2}", asciiChar);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("NOT READING");
                                        }
                                    }

                                }
                                Console.WriteLine("RESPONSE: " + overrunHertzStringResponse);
                                Console.WriteLine();
                            }
                            else
                            {
                                try
                                {

                                    //Here I should read
                                    var bufferres = new byte[i];
                                    int readBytes = comPort.Read(bufferres, 0, i);
                                    request = readBytes.ToString();
                                    foreach (byte s in bufferres)
                                    {
                                        int asciiChar = Convert.ToInt32(s);
                                        overrunHertzStringResponse += String.Format(" {0:X2}", asciiChar);
                                    }


                                    // The flags tested here are the ones readSingleTest used, in
                                    // the same order, so the reply goes to the decoder for the
                                    // frame that was sent.
                                    if(readChargerConfigurationStatus == true)
                                    {
                                        ReadChargerConfigurationStatus(overrunHertzStringResponse);
                                    }
                                    else if(readChargerConfigurationStatus2 == true)
                                    {
                                        ReadChargerConfigurationStatus2(overrunHertzStringResponse);
                                    }
                                    else if(readChargerStatus == true)
                                    {
                                        ReadChargerStatus(overrunHertzStringResponse);
                                    }
                                    else if(readChargerACStatus1 == true)
                                    {
                                        ReadChargerACStatus1(overrunHertzStringResponse);
                                    }
                                    else if(readChargerACStatus2 == true)
                                    {
                                        ReadChargerACStatus2(overrunHertzStringResponse);
                                    }
                                    else if(readDCSourceStatus1 == true)
                                    {
                                        ReadDCSourceStatus1(overrunHertzStringResponse);
                                    }
                                    else if(readDCSourceStatus2 == true)
                                    {
                                        ReadDCSourceStatus2(overrunHertzStringResponse);
                                    }
                                    else if(readInverterACStatus1 == true)
                                    {
                                        ReadInverterACStatus1(overrunHertzStringResponse);
                                    }
                                    else if(readInverterACStatus3 == true)
                                    {
                                        ReadInverterACStatus3(overrunHertzStringResponse);
                                    }
                                    else if(readInverterDCStatus == true)
                                    {
                                        ReadInverterDCStatus(overrunHertzStringResponse);
                                    }
                                    else if(readInverterStatus == true)
                                    {
                                        ReadInverterStatus(overrunHertzStringResponse);
                                    }
                                    else if(readProductID == true)
                                    {
                                        ReadProductID(overrunHertzStringResponse);
                                    }
                                    Console.WriteLine("RESPONSE: " + overrunHertzStringResponse);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show("NOT READING");
                                }

                            }
                        }
                    }
                    comPort.Close();
                    portOpen = false;

                    // After the exchange all read flags are cleared. Since configComPort also
                    // cleared singleRead, the next Read without a new pick becomes a ReadAll.
                    resetFlagsListBox();
                }
                catch (Exception ex)
                {
                    // The open port is closed quietly, or a message reports no response when it
                    // was already closed. The read flags are not cleared on this path.
                    if (comPort.IsOpen)
                    {
                        comPort.Close();
                        portOpen = false;
                        message_send = "";

                    }
                    else
                    {
                        Console.WriteLine(ex);
                        _continue = false;
                        MessageBox.Show("NOT BOARD RESPONDS/READ");
                        portOpen = false;
                    }
                }
            }
        }
        #endregion

        #region ListBoxSelectionChanged
        //RESET ALL FLAGS TO READ WITH LISTBOXES
        public void resetFlagsListBox()
        {
            // Clears all twelve read flags; it is called when a pick moves to a different ListBox
            // and after each ReadSingle.
            readChargerConfigurationStatus = false;
            readChargerConfigurationStatus2 = false;
            readChargerStatus = false;
            readChargerACStatus1 = false;
            readChargerACStatus2 = false;
            readDCSourceStatus1 = false;
            readDCSourceStatus2 = false;
            readInverterACStatus1 = false;
            readInverterACStatus3 = false;
            readInverterDCStatus = false;
            readInverterStatus = false;
            readProductID = false;
        }

        //SELECTION IN THE LISTBOXES OF FRAMES
        private void ChargerConfigurationStatusListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Pattern shared by the ListBox handlers. If an item was picked before and the sender
            // is a different ListBox, that list's selection is set to null and all read flags are
            // cleared. The sender is then remembered, and for a listed index its read flag and
            // singleRead are set. Setting the old SelectedItem to null re-enters a handler with no
            // added items while Items still points at the old list, so that nested call changes
            // nothing.
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            // Every index 0..5 sets the same flag, because one request returns all six fields; the
            // index only changes the log text. Deselecting within the same list adds nothing and
            // leaves the flags as they were.
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus = true;
                    singleRead = true;
                    Console.WriteLine("Instance");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus = true;
                    singleRead = true;
                    Console.WriteLine("Charging Algorithm");
                }
                else if (Items.SelectedIndex == 2)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus = true;
                    singleRead = true;
                    Console.WriteLine("Battery Sensor Present");
                }
                else if (Items.SelectedIndex == 3)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus = true;
                    singleRead = true;
                    Console.WriteLine("Battery Type");
                }
                else if (Items.SelectedIndex == 4)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus = true;
                    singleRead = true;
                    Console.WriteLine("Battery Bank Size");
                }
                else if (Items.SelectedIndex == 5)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus = true;
                    singleRead = true;
                    Console.WriteLine("Maximum Charging Current");
                }
            }
        }

        /// <summary>
        /// Indexes 0..3 all set readChargerConfigurationStatus2, since the four fields come from
        /// one request; items beyond index 3 set nothing.
        /// </summary>
        private void ChargerConfigurationStats2Output_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Instance");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Maximum charge current as percent");
                }
                else if (Items.SelectedIndex == 2)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Charge rate limit as percent of bank size");
                }
                else if (Items.SelectedIndex == 3)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerConfigurationStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Shore breaker Size");
                }
            }
        }

        /// <summary>
        /// Indexes 0..3 all set readChargerStatus; switching from another list first clears that
        /// list and every flag, as in the pattern above.
        /// </summary>
        private void ChargerStatus_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerStatus = true;
                    singleRead = true;
                    Console.WriteLine("Instance");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerStatus = true;
                    singleRead = true;
                    Console.WriteLine("Charge Voltage");
                }
                else if (Items.SelectedIndex == 2)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerStatus = true;
                    singleRead = true;
                    Console.WriteLine("Charge Current");
                }
                else if (Items.SelectedIndex == 3)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerStatus = true;
                    singleRead = true;
                    Console.WriteLine("Operating State");
                }
            }
        }

        /// <summary>
        /// Indexes 0..3 all set readChargerACStatus1, and singleRead so that configComPort takes
        /// the single-read path.
        /// </summary>
        private void ChargerACStatus1_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerACStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("Instance");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerACStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("RMS Voltage");
                }
                else if (Items.SelectedIndex == 2)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerACStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("RMS Current");
                }
                else if (Items.SelectedIndex == 3)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerACStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("Frequency");
                }
            }
        }

        /// <summary>
        /// Indexes 0..4 all set readChargerACStatus2; the five fields share one request and one
        /// decoder.
        /// </summary>
        private void ChargerACStatus2_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerACStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Instance");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerACStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Peak Voltage");
                }
                else if (Items.SelectedIndex == 2)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerACStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Peak Current");
                }
                else if (Items.SelectedIndex == 3)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerACStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Ground Current");
                }
                else if (Items.SelectedIndex == 4)
                {
                    selectedItem = e.AddedItems[0];
                    readChargerACStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Capacity");
                }
            }
        }

        /// <summary>
        /// Indexes 0..2 all set readDCSourceStatus1; device priority, voltage and current are
        /// decoded from the same reply.
        /// </summary>
        private void DCSourceStatus1_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readDCSourceStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("Device priority");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readDCSourceStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("DC Voltage");
                }
                else if (Items.SelectedIndex == 2)
                {
                    selectedItem = e.AddedItems[0];
                    readDCSourceStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("DC Current");
                }
            }
        }

        /// <summary>
        /// Indexes 0..1 both set readDCSourceStatus2, for priority and source temperature.
        /// </summary>
        private void DCSourceStatus2_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readDCSourceStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Device priority");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readDCSourceStatus2 = true;
                    singleRead = true;
                    Console.WriteLine("Source Temperature");
                }
            }
        }

        /// <summary>
        /// Indexes 0..3 all set readInverterACStatus1, mirroring the charger AC status 1 list.
        /// </summary>
        private void InverterACStatus1_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterACStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("Instance");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterACStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("RMS Voltage");
                }
                else if (Items.SelectedIndex == 2)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterACStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("RMS Current");
                }
                else if (Items.SelectedIndex == 3)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterACStatus1 = true;
                    singleRead = true;
                    Console.WriteLine("Frequency");
                }
            }
        }

        /// <summary>
        /// Indexes 0..1 both set readInverterACStatus3, for the instance and real power.
        /// </summary>
        private void InverterACStatus3_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterACStatus3 = true;
                    singleRead = true;
                    Console.WriteLine("Instance");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterACStatus3 = true;
                    singleRead = true;
                    Console.WriteLine("Real Power");
                }
            }
        }

        /// <summary>
        /// Indexes 0..2 all set readInverterDCStatus, for the instance, voltage and amperage.
        /// </summary>
        private void InverterDCStatus_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterDCStatus = true;
                    singleRead = true;
                    Console.WriteLine("Instance");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterDCStatus = true;
                    singleRead = true;
                    Console.WriteLine("DC Voltage");
                }
                else if (Items.SelectedIndex == 2)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterDCStatus = true;
                    singleRead = true;
                    Console.WriteLine("DC Amperage");
                }
            }
        }

        /// <summary>
        /// Indexes 0..1 both set readInverterStatus, for the instance and state.
        /// </summary>
        private void InverterStatus_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterStatus = true;
                    singleRead = true;
                    Console.WriteLine("Instance");
                }
                else if (Items.SelectedIndex == 1)
                {
                    selectedItem = e.AddedItems[0];
                    readInverterStatus = true;
                    singleRead = true;
                    Console.WriteLine("Status");
                }
            }
        }

        /// <summary>
        /// Only index 0 sets readProductID; the product ID list has one item.
        /// </summary>
        private void ProductIDListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (selectedItem != null)
            {
                if (Items != listbox)
                {
                    Items.SelectedItem = null;
                    resetFlagsListBox();
                }
            }
            Items = listbox;
            if (e.AddedItems.Count > 0)
            {
                if (Items.SelectedIndex == 0)
                {
                    selectedItem = e.AddedItems[0];
                    readProductID = true;
                    singleRead = true;
                    Console.WriteLine("ProductID");
                }
            }
        }
        #endregion

        #region Global flag to point what we need send. Read(readAll or read single) or Write(writeAll or write single)
        //Global flag to point what we need write
        private bool flagWrite = false;
        //Global flag to point what we need read
        private bool flagRead = false;
        //Flag Tabitem Input
        private bool flagTabSelectednput = false;
        //Flag Tabitem Output
        private bool flagTabSelecteOutput = false;
        //Flag mps_Usb_Can
        private bool mps_CAN_check = false;
        //Flag write single
        private bool singleWrite = false;
        //Flag read single
        private bool singleRead = false;
        #endregion

        #region Single reading and write
        //Single read and write to CHARGER COMMAND
        private string singleChargerCommand = "";
        /// <summary>
        /// The single* fields keep the last text taken from a write field, and the string* fields
        /// keep the last frame built from it. writeTest fills both, but the frames actually sent
        /// come from singleList.
        /// </summary>
        private string stringChargerCommand = "";
        private string singleStatusChargerCommand = "";
        private string stringStatusChargerCommand = "";

        //Single read and write to CHARGER CONFIGURE COMMAND 2
        private string singleInstanceChargerConfigureCommand2 = "";
        private string stringInstanceChargerConfigureCommand2 = "";
        private string singleMaximumChargerConfigureCommand2 = "";
        private string stringMaximumChargerConfigureCommand2 = "";
        private string singleChargeRateConfigureCommand2 = "";
        private string stringChargeRateConfigureCommand2 = "";
        private string singleShoreBreakerConfigureCommand2 = "";
        private string stringShoreBreakerConfigureCommand2 = "";

        //Single read and write to RESET FRAME
        private string singleRebootGeneralReset = "";
        private string stringRebootGeneralReset = "";
        private string singleClearFaultsGeneralReset = "";
        private string stringClearFaultsGeneralReset = "";
        private string singleResetToDefailtGeneralReset = "";
        private string stringResetToDefaultGeneralReset = "";

        //Single read and write to INVERTER COMMAND
        private string singleInstanceInverterEnable = "";
        private string stringInstanceInverterEnable = "";
        private string singleInverterEnable = "";
        private string stringInverterEnable = "";

        //First part of frame
        private string firstPartFrame = "AA0000";
        //Final part of frame
        private string finalPartFrame = "000001AB";

        //autorun
        private int durationAutorun = 0;
        /// <summary>
        /// When true, it stops Write_Option_Click after that handler found no interval picked; any
        /// valid interval sets it back to false. The Read handler tests it too.
        /// </summary>
        private bool optionSelectAutorun = false;

        //List to read
        public bool readChargerConfigurationStatus = false;
        /// <summary>
        /// Read flags, set by the selection handlers. At most one is true at a time, because
        /// switching lists clears them all. readSingleTest and ReadSingle test them in the same
        /// order.
        /// </summary>
        public bool readChargerConfigurationStatus2 = false;
        private bool readChargerStatus = false;
        private bool readChargerACStatus1 = false;
        private bool readChargerACStatus2 = false;
        private bool readDCSourceStatus1 = false;
        private bool readDCSourceStatus2 = false;
        private bool readInverterACStatus1 = false;
        private bool readInverterACStatus3 = false;
        private bool readInverterDCStatus = false;
        private bool readInverterStatus = false;
        private bool readProductID = false;
        #endregion
    }
}
