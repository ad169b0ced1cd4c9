/*
 * Scans for Bluetooth LE advertisements and keeps a list of devices that advertise one fixed
 * service UUID. After a device is chosen (BLE_set sets SelBleNumber and isBleFind), the next
 * advertisement callback stops scanning, opens that service, subscribes to notifications on one
 * characteristic and keeps a second one for writes. Notification bytes are appended to
 * TXdata/TXcnt, and SendBLE_sub writes Form1's PileUpBuffer and polls those two fields until a
 * full length-prefixed reply arrives, with resends and 0xFC continuation rounds. The static
 * textLog string also works as a state flag that the scan callback checks. StartBle must run
 * first, because it sets fm1, which SendBLE, SendBLE_sub and BLE_set use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using System.Globalization;
using Windows.Storage.Streams;

using Windows.Foundation;
using System.Threading;
using System.Windows.Forms;


namespace Detail_Motion
{
    public class clsBLE
    {
        //从device扫描到的设备并且与固件校验ok的设备UUID
        public const string UuidIrtService = "857A6E7E-2D7E-11ED-A261-0242AC120002";
        //能够写入数据的UUID
        public const string UuidIrtData = "857A7158-2D7E-11ED-A261-0242AC120002";
        //能够读取数据的UUID（返回数据时触发功能，相当于外设向主机自动上报数据时触发的功能）
        public const string UuidIrtConf = "857A704A-2D7E-11ED-A261-0242AC120002";
        /// <summary>
        /// Created by StartBle, stopped when the selected device is being connected, and restarted
        /// by OnConnectionStatusChanged after a disconnect.
        /// </summary>
        private static Windows.Devices.Bluetooth.Advertisement.BluetoothLEAdvertisementWatcher watcher;


        // check we are connected(数据定义)
        public static bool isBleFind = false;
        public static bool isBleNotify = false;
        public static bool isBleWrite = false;
        // 概要：BLEの戻り情報リングバッファを定義
        public static BluetoothLEAdvertisementReceivedEventArgs[] BleArgs = new BluetoothLEAdvertisementReceivedEventArgs[MaxArgs];
        public static String[] BleName = new String[MaxArgs];
        public static String[] BleMac = new String[MaxArgs];
        /// <summary>
        /// -1 until StartBle sets it to 0. OnConnectionStatusChanged also resets it to 0.
        /// </summary>
        public static int BleNumberCnt = -1;
        /// <summary>
        /// Index into BleArgs of the device to connect, set by BLE_set from AddBleNumber.
        /// </summary>
        public static int SelBleNumber = -1;


        // コマンドの最大個数
        public const int MaxArgs = 256;
        private const int MAX_BUFF = 512; // 通信バファサイズ

        public static string textLog; //デバッグ用
        /// <summary>
        /// デバイスからデータを受け取ったときに受け取り
        /// </summary>
        public static GattCharacteristic CHARACTERISTIC_UUID_RX;
        public static GattCharacteristic CHARACTERISTIC_UUID_TX;
        /// <summary>
        /// Reply accumulator filled by characteristicBleDevice. Byte 0 holds a length L, and a
        /// reply is complete once TXcnt reaches L+1.
        /// </summary>
        public static byte[] TXdata = new byte[MAX_BUFF];
        public static int TXcnt = 0;

        /// <summary>
        /// Only instance methods use this. The static event handlers never touch it.
        /// </summary>
        private Form1 fm1;



        /// <summary>
        /// Nothing is awaited here. If creating or starting the watcher throws, the BLE button is
        /// disabled because scanning is impossible.
        /// </summary>
        public async void StartBle(Form1 f)
        {
            fm1 = f;
            BleNumberCnt = 0;
            try
            {
                watcher = new BluetoothLEAdvertisementWatcher();
                watcher.Received += Watcher_Received; // イベント発生時に実行される関数を登録
                // アクティブスキャンでは受動的にアドバタイズメントデータを受け取るのみでなく、
                // goodByeやscanResponseと呼ばれる要求も送信できるため、アクティブスキャンの方の
                // が多いと考えられます。
                watcher.ScanningMode = BluetoothLEScanningMode.Active; // アクティブスキャンを指定
                watcher.Start(); // Watcherを開始

            }
            catch
            {
                fm1.bt_ble.Enabled = false; //Bluetoothが使えない:走査できないのでBLEボタンを無効に
            }
        }

        /// <summary>
        /// デバイスを見つけたときに実行される関数
        /// </summary>
        /// <param name="sender">watcher元</param>
        /// <param name="args">watcherを操作するための引数</param>
        public static async void Watcher_Received(BluetoothLEAdvertisementWatcher sender, BluetoothLEAdvertisementReceivedEventArgs args)
        {
            // textLog doubles as a gate: these values mean a lookup is in progress, a duplicate
            // was just seen, scanning is stopped, or a connection exists, so the advertisement is
            // ignored.
            if ((textLog == "Stop") || (textLog == "get") || (textLog == "xx") || (textLog == "Conect"))
            {
                //止める(BLE)、取得途中、同一デバイス、つながっている
            }
            else
            {
                // Advertisementで送信されているサービスUUIDを取得
                IList<Guid> uuids = args.Advertisement.ServiceUuids;
                // Each step overwrites textLog, so only the last value survives for GetTextLog.
                textLog = "MAC:" + args.BluetoothAddress.ToString();

                foreach (var uuids_ in uuids)
                {
                    Guid uuid_ = uuids_;

                    textLog = uuid_.ToString();
                    TextInfo info = CultureInfo.CurrentCulture.TextInfo;
                    // Guid.ToString() is lower-case, so it is upper-cased before comparing with
                    // the constant.
                    if (info.ToUpper(uuid_.ToString()) == UuidIrtService)
                    {
                        textLog = "get";
                        // While this await is pending, textLog stays "get", so advertisements
                        // arriving meanwhile are skipped instead of adding the same device twice.
                        BluetoothLEDevice bleDevice = await BluetoothLEDevice.FromBluetoothAddressAsync(args.BluetoothAddress);

                        String bleMac = args.BluetoothAddress.ToString(); //短い方
                        int mm;
                        // Linear duplicate check by address. A match sets "xx", which also fails
                        // the first test of the add condition below.
                        for (mm = 0; mm < BleNumberCnt; mm++)
                        {
                            if (bleMac == BleMac[mm])
                            {
                                textLog = "xx";
                                break;
                            }
                        }
                        // A device is added only if it is new, the list has room, and the address
                        // still resolved to a device.
                        if ((textLog == "get") && (BleNumberCnt < MaxArgs) && (bleDevice != null)) //null:調べる前に圏外へ出た
                        {
                            BleArgs[BleNumberCnt] = args;
                            BleMac[BleNumberCnt] = bleMac;
                            // For example, the first matching device goes to index 0 and
                            // BleNumberCnt becomes 1.
                            BleName[BleNumberCnt++] = bleDevice.Name.ToString();
                        }

                        // "Find" is not in the skip list, so later advertisements are processed
                        // again.
                        textLog = "Find";
                        bleDevice = null;
                        bleMac = null;
                    }

                    // The connection runs inside whichever later advertisement callback has at
                    // least one service UUID. It happens on the first UUID of that callback and
                    // then leaves the loop through break.
                    if (isBleFind == true) //止める(BLE)
                    {
                        watcher.Stop();
                        BluetoothLEDevice bleDevice = await BluetoothLEDevice.FromBluetoothAddressAsync(BleArgs[SelBleNumber].BluetoothAddress);
                        // The watcher is already stopped at this point, so nothing restarts
                        // scanning on this path.
                        if (bleDevice == null) break; //圏外へ出た(サービスが無いときと同じく接続しない)

                        //アドバタイズでみつけた情報を接続するデバイス
                        GattDeviceServicesResult serviceResult = await bleDevice.GetGattServicesForUuidAsync(new Guid(UuidIrtService));

                        // Only the first returned service is used. If there is none, nothing is
                        // connected.
                        if (serviceResult.Services.Count > 0)
                        {
                            //----------------------
                            GattCharacteristicsResult carasResult = await serviceResult.Services[0].GetCharacteristicsForUuidAsync(new Guid(UuidIrtData));
                            if (carasResult.Characteristics.Count > 0)
                            {
                                CHARACTERISTIC_UUID_RX = carasResult.Characteristics[0];
                                // The handler and CCCD write happen only if the characteristic
                                // offers Notify.
                                if (CHARACTERISTIC_UUID_RX.CharacteristicProperties.HasFlag(GattCharacteristicProperties.Notify))
                                {
                                    // NOTIFY通信を許可したので、データが来た時に反応する関数を登録(1Aへ受信データの戻り)
                                    CHARACTERISTIC_UUID_RX.ValueChanged += characteristicBleDevice;

                                    // The handler is attached before notifications are enabled, so
                                    // no early notification is lost.
                                    await CHARACTERISTIC_UUID_RX.WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue.Notify);
                                    isBleNotify = true;
                                }



                                //----------------------
                                GattCharacteristicsResult carasResult2 = await serviceResult.Services[0].GetCharacteristicsForUuidAsync(new Guid(UuidIrtConf));
                                // The write characteristic is looked up only after the notify
                                // characteristic was found.
                                if (carasResult2.Characteristics.Count > 0)
                                {
                                    CHARACTERISTIC_UUID_TX = carasResult2.Characteristics[0];
                                    if (CHARACTERISTIC_UUID_TX.CharacteristicProperties.HasFlag(GattCharacteristicProperties.Write))
                                    {
                                        isBleWrite = true;
                                    }





                                    // connection statusが変わった時に発火するイベント(解除)
                                    bleDevice.ConnectionStatusChanged += OnConnectionStatusChanged;


                                    // "Conect" stops the scan callback from processing further
                                    // advertisements, and BLE_set needs it before it runs its
                                    // handshake.
                                    if (bleDevice.ConnectionStatus == BluetoothConnectionStatus.Connected)
                                    {
                                        textLog = "Conect";
                                    }
                                }
                                carasResult2 = null;
                            }
                            carasResult = null;
                        }
                        break;
                    }
                    else
                    {
                        // Reached for each UUID while no device is selected. It only clears the
                        // loop locals.
                        info = null;
                        uuid_ = new Guid();
                    }
                }
            }
        }

        // characteristicで変更が合ったら実行される関数
        // ここでデータの取得と処理を行う
        /// <summary>
        /// キャラクタリスティックでデータが送られてきたときに実行される関数
        /// </summary>
        /// <param name="sender">characteristic元</param>
        /// <param name="eventArgs">characteristicを操作するための情報</param>
        public static void characteristicBleDevice(GattCharacteristic sender, GattValueChangedEventArgs eventArgs)
        {
            // The notification payload is copied into a fresh array before being appended.
            int myLength = (int)eventArgs.CharacteristicValue.Length;
            byte[] zm = new byte[myLength];
            DataReader.FromBuffer(eventArgs.CharacteristicValue).ReadBytes(zm);
            // 分かれて届いた応答は後ろへ足す(送信時にTXcnt=0)
            int copyLength = Math.Min(myLength, TXdata.Length - TXcnt);
            for (int j = 0; j < copyLength; j++)
            {
                TXdata[TXcnt + j] = zm[j];
            }
            TXcnt += copyLength;
        }

        // 接続ステータスが変わった時に実行される関数
        public static void OnConnectionStatusChanged(BluetoothLEDevice sender, object args)
        {
            // ConnectionStatusはenumになっているのでintにキャスト
            int ics = (int)sender.ConnectionStatus;
            // On disconnect the device list is emptied and scanning restarts. "lost" lets
            // advertisements through the textLog gate again.
            if (ics == (int)BluetoothConnectionStatus.Disconnected)
            {
                isBleFind = false;
                // Only names and MACs are blanked. BleArgs entries stay, but BleNumberCnt 0 hides
                // them.
                for (int i = 0; i < BleNumberCnt; i++)
                {
                    BleMac[i] = "";
                    BleName[i] = "";
                }
                BleNumberCnt = 0;
                textLog = "lost";
                watcher.Start();

                // 切断された場合は、再接続を要求する
            }
        }
        /// <summary>
        /// BLEで送る
        /// </summary>
        public void SendBLE() //リングバッファ送信
        {
            // TXcnt is cleared before writing, so the reply is collected from offset 0.
            TXcnt = 0;
            byte[] written = new byte[fm1.index]; //送信バッファに代入
            for (int i = 0; i < fm1.index; i++)
            {
                written[i] = fm1.PileUpBuffer[i]; // 送信用クラス
            }

            // Write without response. The operation is not awaited, and the reply is only seen
            // through notifications.
            var wi = CHARACTERISTIC_UUID_TX.WriteValueAsync(written.AsBuffer(), GattWriteOption.WriteWithoutResponse);
        }
        /// <summary>
        /// Returns 0 when back is true, L-3 of the last reply when back is false, -2 if no device
        /// is selected, -100 if the link drops while waiting, and -1 after 100 timeouts.
        /// </summary>
        public int SendBLE_sub(bool back) //リングバッファ送信
        {
            int ret = -9999;
            int rt = 0;
            int waitr = 0;
            int er = 0;
            int pt = fm1.index;
            // SetCheckSum may lengthen the command in place. ind keeps a copy so the same command
            // can be rebuilt for a resend.
            bool checkSum = fm1.SetCheckSum(ref pt); //0:無し、1:ブロック
            fm1.index = pt;
            byte[] ind = new byte[fm1.index];
            Array.Copy(fm1.PileUpBuffer, ind, fm1.index);

            // Each pass sends once and waits for one reply. Another pass follows only after a
            // reply whose second byte is 0xFC, or after a timeout resend.
            while (true)
            {
                if (isBleFind == false)
                {
                    rt = 300; //脱出
                    ret = -2;

                }
                SendBLE();

                // Ends the loop once rt exceeds 30: either set to 300 above, or after more than 30
                // 0xFC rounds.
                if (rt > 30) break; //連続応答完了
                bool resend = false;
                while (true)
                {
                    // Waits until byte 0 (L) shows the reply is complete. For example, with L=5 it
                    // needs TXcnt ≥ 6. Application.DoEvents keeps the UI thread pumping while
                    // notifications arrive.
                    while ((TXcnt == 0) || (TXdata[0] > (TXcnt - 1))) //応答([L]から L+1バイト)が揃うまで待つ
                    {
                        Application.DoEvents();
                        if (isBleFind == false)
                        {
                            return -100;
                        }
                        waitr++;
                        // The timeout is a count of polling iterations, not a measured time.
                        if (waitr > 1000000) //
                        {
                            er++;
                            if (er < 100)
                            {
                                waitr = 0;
                                // In block-checksum mode a timeout resends a checksummed 0x06.
                                // Otherwise the original command is copied back from ind.
                                if (checkSum == true)
                                {
                                    fm1.index = 0;
                                    fm1.PileUpBuffer[fm1.index++] = 0x06; //再送信:0x06
                                    int tt = fm1.index;
                                    fm1.SetCheckSum(ref tt); //0:無し、1:ブロック
                                    fm1.index = tt;
                                }
                                else
                                {
                                    Array.Copy(ind, fm1.PileUpBuffer, fm1.index);
                                }
                                resend = true;
                                break;
                            }
                            else { fm1.index = 0; return -1; } //応答なし(再送も尽きた)
                        }
                    }
                    if (resend) break;
                    if (TXdata[0] > (TXcnt - 1))
                    {
                        continue;
                    }
                    break;
                }
                if (resend) continue; //再送信
                // With back set, the whole reply, length byte included, goes into hPCL.ReadBuffer.
                if (back == true)//戻り要
                {
                    //戻りを格納
                    for (int j = 0; j < (TXcnt); j++)
                    {
                        fm1.hPCL.ReadBuffer[j] = TXdata[j];
                    }
                    ret = 0;
                }
                else //戻り不要
                {ret = TXdata[0] - 3;
                    // チェックサムをはがす
                    for(int j = 2; j < (TXcnt - 2); j++)
                    {
                        fm1.WorkData[fm1.getCnt++] = TXdata[j];
                    }
                }
                // A second byte of 0xFC means more data follows, so the loop requests the next
                // block.
                if (TXdata[1] != 0xFC) //FC以外の応答で終了
                {
                    break;
                }

                rt++;
                //控える
                if (checkSum == true) //ブロックだけ有効
                {
                    fm1.index = 0;
                    fm1.PileUpBuffer[fm1.index++] = 0x06; //再送信:0x06
                    int tt = fm1.index;
                    fm1.SetCheckSum(ref tt); //0:無し、1:ブロック
                    fm1.index = tt;
                }
                else
                {
                    Array.Copy(ind, fm1.PileUpBuffer, fm1.index);
                }
            }
            // Reached only through break. Both early returns skip this reset.
            fm1.index = 0;
            return (ret);
        }
        /// <summary>
        /// アプリケーション終了時に実行される処理
        /// </summary>
        public void FormClosing()
        {
            // Disposes the service behind the notify characteristic, if one was obtained.
            if (isBleFind == true)
            {
                CHARACTERISTIC_UUID_RX?.Service.Dispose(); //選んだがまだ接続していなければnull
            }
        }


        /// <summary>
        /// Plain accessors to the shared static state, for callers that hold an instance.
        /// </summary>
        public void SetTextLog(string set)
        {
            textLog = set;
        }

        public string GetTextLog()
        {
            return textLog;
        }
        public void SetTXcnt(int set)
        {
            TXcnt = set;
        }
        public int GetTXcnt()
        {
            return TXcnt;
        }
        /// <summary>
        /// Instance-level flags. BLE_set sets isBleFindX and BleConect, and BLE_res clears all of
        /// them.
        /// </summary>
        public bool isBleFindX = false;
        public bool isBleFindSub = false;
        public bool BleConect = false;
        public int AddBleNumber = -1;
        /// <summary>
        /// Selects device AddBleNumber only if its name is exactly "Freq_Display". The 0xF1
        /// handshake runs only when textLog already reads "Conect", meaning a connection was made
        /// before this call.
        /// </summary>
        public void BLE_set(Button bt)
        {
            // AddBleNumber must already hold a list index. Its initial -1 is not rejected by this
            // check.
            if (AddBleNumber < BleNumberCnt)
            {
                if (BleName[AddBleNumber] == "Freq_Display")
                {
                    SelBleNumber = AddBleNumber;
                    isBleFind = true;


                    //------------------------------------

                    if (textLog == "Conect")
                    {
                        isBleFindX = true;
                        bt.Visible = true;
                        BleConect = true;
                        // Blocks the calling thread for 100 ms before the first request.
                        Thread.Sleep(100);

                        // 通信確認のためフィードバック
                        int er = 0;
                        while (true)
                        {
                            fm1.index = 0;
                            // 0xF1 is sent with back=true, so success means SendBLE_sub returned
                            // 0.
                            fm1.PileUpBuffer[fm1.index++] = 0xF1;
                            // 通信 Response要求＜＝
                            int mm = SendBLE_sub(true);
                            if (mm != 0)
                            {
                                //NGの場合
                                er++;
                                // Retries up to 10 failed exchanges. After the tenth failure the
                                // button is hidden and BleConect is cleared.
                                if (er < 10)
                                {

                                }
                                else
                                {
                                    bt.Visible = false;
                                    BleConect = false;
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }

                        }

                    }

                }



            }
        }
        /// <summary>
        /// Only resets flags. It does not stop the watcher, unsubscribe handlers or clear the
        /// device list.
        /// </summary>
        public void BLE_res()
        {
            isBleFind = false;
            isBleFindX = false;
            isBleNotify = false;
            isBleWrite = false;
            isBleFindSub = false;
            BleConect = false;
        }





    }

}
