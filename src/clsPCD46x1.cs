/*
 * Computes motion-controller register values from per-axis parameters, and builds, sends and
 * parses the byte frames exchanged with the controller over the FTDI USB library. Methods ending
 * in PileUp append framed commands to the shared fm1.PileUpBuffer at fm1.index. SendUsb writes
 * everything queued so far and resets fm1.index, so a batch is piled first and sent once. Read
 * paths pile requests, append the immediate byte, send, read the reply with LSI_Read_first, then
 * walk it with PickUp methods in the same order the requests were piled. An axis number carries
 * its group ds in bits 2-3 and its axis in bits 0-1, sent as a one-hot mask jk.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using FTD2XX_NET;

namespace Detail_Motion
{
	public class clsPCD46x1
	{
		/// <summary>
		/// Shared form state: buffers, parameters, register images and the USB handle. Only the
		/// Form1 constructor sets it, and every method here dereferences it.
		/// </summary>
		private Form1 fm1;

		/// <summary>
		/// RegName, RegR, RegW and RegByte are parallel arrays indexed by the constants below. RegR
		/// holds the read code, RegW the write code, and RegByte the data width of each register in
		/// bytes (1 to 3).
		/// </summary>
		public string[] RegName = new string[] {"RMV","RFL","RFH","RUD","RMG","RDP",
												"RIDL","RENV","RCUN","RSTS","RIDC","RIOP",
												"RSPD","RSPO","RSPM"};
		public byte[] RegR = new byte[]{0x80,0x81,0x82,0x83,0x84,0x85,
											0x86,0x87,0x88,0x89,0x87,0x8A,
											0x86,0x8B,0x8C};
		public byte[] RegW = new byte[]{0x80,0x81,0x82,0x83,0x84,0x85,
											0x86,0x87,0x88,0x00,0x00,0x8A,
											0x00,0x8B,0x8C};
		/// <summary>
		/// OneSet_REG_PileUp writes the first six entries (RMV through RDP) in this order. Its loop
		/// stops at 6, so the -1 is never used as a register index.
		/// </summary>
		public int[] WriteOrder = new int[]{ 0,1,2,3,4,5,-1};
		public int[] RegByte = new int[]{3,2,2,2,2,3,1,3,3,2,1,1,2,1,1};

		/// <summary>
		/// Indices into the parallel arrays above. RSPD (12) also serves as the shift count that
		/// brings the port-direction bits of renv1 down to bit 0.
		/// </summary>
		public const int RMV  = 0;
		public const int RFL  = 1;
		public const int RFH  = 2;
		public const int RUD  = 3;
		public const int RMG  = 4;
		public const int RDP  = 5;
		public const int RIDL = 6;
		public const int RENV = 7;
		public const int RCUN = 8;
		public const int RSTS = 9;
		public const int RIDC = 10;
		public const int RIOP = 11;
		public const int RSPD = 12;
		public const int RSPO = 13;
		public const int RSPM = 14;

		public clsPCD46x1()
		{
		}
		public clsPCD46x1(Form1 f)
		{
			fm1 = f;
		}

		/// <summary>
		/// Reads the current register images with fmx.GetREGs and the speed, start speed,
		/// acceleration and deceleration times, mode and direction from PAR. It validates them and
		/// derives the ramp step rate, ramp pulse counts and timing figures into CULCs, then writes
		/// the registers back with fmx.SetREGs. Returns the error code, which is also stored in
		/// ParaErr. On the success path SetREGs runs once and control jumps to xyz; every other
		/// path falls through to xya.
		/// </summary>
		public uint CulcRegs(clsPCL fmx,int SelAxisNumber,int ParametorNumber)
		{
			uint DataError;
			uint mn,mn2,st,krs,krdc,F,D,KLC;
			long tt;
			double jg,jg2;
			uint r_stp = 0;
			uint r_stsp = 0;
			uint r_sped = 0;
			uint r_skps = 0;
			uint r_pcnt = 0;
			uint r_ldcr = 0;
			uint r_csp0 = 0;
			uint r_cspd = 0;
			uint r_envr;
			int MotionMode;
			bool cw;
			// Stays 1, so r_stp * Multi passes r_stp unchanged.
			int Multi = 1;
			//----------------------------------------
			fmx.GetREGs(fm1,SelAxisNumber,ParametorNumber,
				ref r_stp,ref r_stsp,ref r_sped,ref r_skps,ref r_pcnt,ref r_ldcr,ref r_csp0,ref r_cspd);
			DataError = 0;
			st    = fm1.PAR[SelAxisNumber,ParametorNumber].fh;
			krs   = fm1.PAR[SelAxisNumber,ParametorNumber].fl;
			KLC   = fm1.PAR[SelAxisNumber,ParametorNumber].AccT;
			krdc  = fm1.PAR[SelAxisNumber,ParametorNumber].DecT;
			D     = fm1.PAR[SelAxisNumber,ParametorNumber].push;
			MotionMode = fm1.PAR[SelAxisNumber,ParametorNumber].mod;
			cw    = fm1.PAR[SelAxisNumber,ParametorNumber].cw;

			//*************パラメータ計算***********************

            //----パルス数を超えていなければ='0'---
            if (r_stp > 0x00FFFFFF) DataError = 12;	//Pulse Size Check!
			else{
				// Runs before any validation, so the bit is cleared even when the parameters are
				// later rejected.
				fm1.RENV[SelAxisNumber].renv1 &= ~(uint)0x00000008;//グループ動作解除
				// Keeps bytes 3 and 1 of rmd and forces fixed bits. For example, rmd 0x12345678
				// masks to 0x12005600 and becomes 0xD2805600 after the OR.
				r_envr = (fm1.RENV[SelAxisNumber].rmd & 0xFF00FF00);
				r_envr |= 0xC0804000;
				// The direction bit is added only when cw is false and the mode is not 3.
				if(cw != true){
					if(MotionMode != 3){
						r_envr |= 0x0800;	//CCW移動
					}
				}
				// Modes 3 and 5 use fixed words that leave out r_envr, including its direction
				// bit, and force st to 1000 with no ramps. Modes 1 and 2 drop deceleration. Any
				// other mode behaves like mode 0.
				switch(MotionMode){
					case 0:
						r_cspd = r_envr | 0x20001400;
						break;
					case 1:
					case 2:
						r_cspd = r_envr | 0x20001100;
						krdc = 0;
						break;
					case 3:
						r_cspd = 0x22001400;
						st = 1000;
						KLC = 0;
						krdc = 0;
						break;
					case 5:
						r_cspd = 0x22000400;
						st = 1000;
						KLC = 0;
						krdc = 0;
						break;
					default:
						r_cspd = r_envr | 0x20001400;
						break;
				}
				// line also selects the halved constants (2457.6, 8192) used in the ramp formulas
				// below.
				if (fm1.PAR[SelAxisNumber,ParametorNumber].line == 1){
					r_cspd |= 0x2000;	//byBMモード
				}
                // A zero speed is an error unless no_dat bit 0x02 (for st) or 0x04 (for krs)
                // excuses it. Either way the speed data are zeroed and control falls through to
                // xya without computing ramps.
                if (st == 0 || krs == 0)
				{
					if(((fm1.PAR[SelAxisNumber,ParametorNumber].no_dat & 0x02) == 0) && (st == 0))
						DataError = 1;
					if(((fm1.PAR[SelAxisNumber,ParametorNumber].no_dat & 0x04) == 0) && (krs == 0))
						DataError = 1;
					r_skps = r_sped = 0;
				}
				else{
					// mn2 is reused: first as this speed limit, later as the divider chosen from
					// the table below.
					mn2 = 2457300;
					if(st > mn2 && MotionMode != 3)
						DataError = 2;				//SpeedOver 1.25MPPS
					else if(krs > mn2 && MotionMode != 3)
						DataError = 2;				//StartSpeedOver 1.25MPPS
					else if(st > krs)
					{
						// LPsel gives a per-axis ceiling that is checked after the absolute limit.
						if(st > fm1.LPsel[SelAxisNumber] && MotionMode != 3)
							DataError = 9;
						else if(krs > fm1.LPsel[SelAxisNumber] && MotionMode != 3)
							DataError = 10;
						else{
							// Inside this branch st is greater than krs, so mn is always st.
							if(st > krs) mn = st;
							else mn = krs;
							//-----SkipDelayChanged--------------------
							if(mn < 8191){r_stsp = 600;	mn2 = 1;}
							else if(mn < 16382){r_stsp = 300;	mn2 = 2;}
							else if (mn < 40955){r_stsp = 120;	mn2 = 5;}
							else if (mn < 81910){r_stsp = 60;	mn2 = 10;}
							else if (mn <163820){r_stsp = 30;	mn2 = 20;}
							else if (mn <409550){r_stsp = 12;	mn2 = 50;}
							else if (mn <819100){r_stsp = 6;	mn2 = 100;}
							else if(mn <1638200){r_stsp = 3;	mn2 = 200;}
							else if(mn <4914600){r_stsp = 2;	mn2 = 300;}
							else{r_stsp = 2;	mn2 = 300;}
							// Mode 1 is exempt from the minimum start-speed check.
							if (krs < mn2 && MotionMode != 1)
								DataError = 4;			//Start-Speed low
							else{
								// Integer division by the divider. For example, krs 1000, st 50000
								// and mn2 10 (from the 81910 band) give r_sped 100 and r_skps
								// 5000.
								r_sped = krs / mn2;		//初速スキップデータ一時算出
								r_skps = st / mn2;		//速度スキップデータ一時算出
								//--------------補正----------------------(希Ver.C3補正)
								if(KLC != krdc){
									if(KLC != 0 && krdc != 0){
										DataError = 14;
										goto xya;
									}
								}
								// Step rate from the time and speed span. For example, KLC 100
								// with r_skps 5000 and r_sped 100 gives 491520/4900, about 100.3,
								// so r_pcnt is 100.
								if(KLC != 0){
									if(fm1.PAR[SelAxisNumber,ParametorNumber].line == 0){
										jg = (KLC * 4915.2 / ((double)r_skps - r_sped));
									}
									else{
										jg = (KLC * 2457.6 / ((double)r_skps - r_sped));
									}
								}
								else jg = 1;
								// When only deceleration is given, its time sets the step rate
								// instead.
								if(KLC == 0 && krdc != 0){
									if(fm1.PAR[SelAxisNumber,ParametorNumber].line == 0){
										jg = (krdc * 4915.2 / ((double)r_skps - r_sped));
									}
									else{
										jg = (krdc * 2457.6 / ((double)r_skps - r_sped));
									}
								}
								r_pcnt = (uint)jg;
								r_ldcr = 0;
								if(r_pcnt > 65535) DataError = 5;		//Tokusei chosetu(Speed) Error
								else{
									// Unsigned arithmetic. Continuing the example, 5000² - 100² =
									// 24,990,000.
									mn = r_skps * r_skps - r_sped * r_sped; //2乗の引き算
									// Ramp pulse count: 24,990,000 * 100 / (60 * 16384) is about
									// 2542.1, so 2542 pulses. Deceleration uses the same formula,
									// so when both ramps are on, the two counts are equal.
									if(KLC != 0){
										if(fm1.PAR[SelAxisNumber,ParametorNumber].line == 0){
											jg = ((double)mn * r_pcnt / (r_stsp * 16384.0) );
										}
										else{
											jg = ((double)mn * r_pcnt / (r_stsp * 8192.0) );
										}
									}
									else jg = 0;
									if(krdc != 0){
										if(fm1.PAR[SelAxisNumber,ParametorNumber].line == 0){
											jg2 = ((double)mn * r_pcnt / (r_stsp * 16384.0) );
										}
										else{
											jg2 = ((double)mn * r_pcnt / (r_stsp * 8192.0) );
										}
									}
									else jg2 = 0;
									mn = (uint)jg;
									F = (uint)jg2;
									fm1.CULCs[SelAxisNumber,ParametorNumber].c_AccP = mn;
									fm1.CULCs[SelAxisNumber,ParametorNumber].c_DecP = F;
									// r_csp0 is loaded with the deceleration pulse count.
									r_csp0 = (uint)jg2;
									// Constant-speed pulses are the total minus both ramps. For
									// example, 10000 - 2542 - 2542 = 4916. The subtraction is
									// unsigned, so a shortfall wraps around; the int cast catches
									// it outside modes 1 and 2.
									mn2 = (r_stp - mn - F);			//get Data size
									if(MotionMode != 1 && MotionMode != 2)
									if((int)mn2 < 0)
										{DataError = 7;goto xya;}
									fm1.CULCs[SelAxisNumber,ParametorNumber].c_ConstP = mn2;
									fm1.REGs[SelAxisNumber,ParametorNumber].r_com2 = 0;
									// r_com is 0x15 when an acceleration ramp exists. With
									// deceleration only it is 0x11 plus r_com2 0x14, and a nonzero
									// constant section in that case flags 0x0D. With no ramps it
									// is 0x11.
									if(mn > 0 && F != 0){
										fm1.REGs[SelAxisNumber,ParametorNumber].r_com = 0x15;
									}
									else if(mn > 0 && F == 0){
										fm1.REGs[SelAxisNumber,ParametorNumber].r_com = 0x15;
									}
									else if(mn == 0 && F != 0){
										if(mn2 != 0)DataError = 0x0D;
										fm1.REGs[SelAxisNumber,ParametorNumber].r_com = 0x11;
										fm1.REGs[SelAxisNumber,ParametorNumber].r_com2 = 0x14;
									}
									else{
										fm1.REGs[SelAxisNumber,ParametorNumber].r_com = 0x11;
									}
									// Top speed: 5000 * 600 / 61 is about 49180. tt is the
									// constant-section pulses divided by that speed, times 1000:
									// 4916 / 49180.3 * 1000 truncates to 99.
									jg = r_skps * 600.0 / (r_stsp + 1.0);
									fm1.CULCs[SelAxisNumber,ParametorNumber].c_TopSpeed = (uint)jg;
									tt =(long)(mn2 * 1.0 / jg * 1000.0);
									fm1.CULCs[SelAxisNumber,ParametorNumber].c_ConstT =(uint)tt;
									jg = r_sped * 600.0 / (r_stsp + 1.0);	//初製速度算出はこの場所に限る
									fm1.CULCs[SelAxisNumber,ParametorNumber].c_LowSpeed = (uint)jg;

									// mn is reused as the speed span in divider steps (4900 in the
									// example).
									mn = r_skps - r_sped;	//跳ね数の差出し
									// Acceleration time back-computed from r_pcnt: 4900 * 101 /
									// 4915.2 is about 100.7, which truncates to 100 and matches
									// the requested KLC.
									if(KLC > 0 && fm1.CULCs[SelAxisNumber,ParametorNumber].c_AccP != 0){
										if(fm1.PAR[SelAxisNumber,ParametorNumber].line == 0){
											jg = (mn * (r_pcnt + 1.0) / 4915.2);
										}
										else{
											jg = (mn * (r_pcnt + 1.0) / 2457.6);
										}
									}
									else jg = 0;
									if(krdc > 0 && fm1.CULCs[SelAxisNumber,ParametorNumber].c_DecP != 0){
										if(fm1.PAR[SelAxisNumber,ParametorNumber].line == 0){
											jg2 = (mn * (r_pcnt + 1.0) / 4915.2);
										}
										else{
											jg2 = (mn * (r_pcnt + 1.0) / 2457.6);
										}
									}
									else jg2 = 0;
									fm1.CULCs[SelAxisNumber,ParametorNumber].c_AccT = (uint)jg;
									fm1.CULCs[SelAxisNumber,ParametorNumber].c_DecT = (uint)jg2;
									fm1.CULCs[SelAxisNumber,ParametorNumber].c_TortalT = (uint)jg + (uint)jg2 + (uint)tt;
									// Modes 1 and 2 send the push value as the pulse count instead
									// of r_stp.
									if(MotionMode == 1 || MotionMode == 2){
										r_stp = fm1.PAR[SelAxisNumber,ParametorNumber].push;
									}
									fmx.SetREGs(fm1,SelAxisNumber,ParametorNumber,
										r_stp * (uint)Multi,r_stsp,r_sped,r_skps,r_pcnt,r_ldcr,r_csp0,r_cspd);
									goto xyz;
								}
							}
						}
					}
					else DataError = 3;
				}
			}
		// Reached on errors and on zero speeds. c_AccP and c_DecP hold whatever this call or an
		// earlier one last stored. When either is set, the raw times are reported. Otherwise the
		// move time is estimated as r_stp * 1000 / st with a floor of 100; for example, st 1000
		// and r_stp 50 give 50, which is raised to 100.
		xya:
			if(fm1.CULCs[SelAxisNumber,ParametorNumber].c_AccP > 0 ||
				fm1.CULCs[SelAxisNumber,ParametorNumber].c_DecP != 0 ){
				fm1.CULCs[SelAxisNumber,ParametorNumber].c_AccT = KLC;
				fm1.CULCs[SelAxisNumber,ParametorNumber].c_DecT = krdc;
				fm1.CULCs[SelAxisNumber,ParametorNumber].c_TortalT = KLC + krdc;
			}
			else{
				double dwk = (st == 0) ? 0 : (double)(1000.0 / st);
				uint uk = (uint)(dwk*r_stp);
				if(uk < 100)uk = 100;
				fm1.CULCs[SelAxisNumber,ParametorNumber].c_ConstT = uk;
				fm1.CULCs[SelAxisNumber,ParametorNumber].c_TortalT = uk;
			}
			// The registers are written back on this path too, even when DataError is nonzero.
			fmx.SetREGs(fm1,SelAxisNumber,ParametorNumber,
				r_stp * (uint)Multi,r_stsp,r_sped,r_skps,r_pcnt,r_ldcr,r_csp0,r_cspd);
		// The new code occupies the low byte, and the upper 24 bits of the previous ParaErr value
		// are carried over.
		xyz:
			DataError += fm1.ParaErr[SelAxisNumber,ParametorNumber] & 0xFFFFFF00;
			fm1.ParaErr[SelAxisNumber,ParametorNumber] = DataError;
			return DataError;
		}
		//-----------------------------
		public void PortAttribute_check(int SelAx)
		{
			// The port-direction bits come from renv1 starting at bit 12. A port counts as an
			// output only when renv1 bit 0x0800 is set and that port's bit is clear; if 0x0800 is
			// clear, every port is false.
			uint wk = fm1.RENV[SelAx].renv1>>RSPD;
			int Regdata = (int)wk & 0x0F;
			int msk = 1;
			for(int i = 0;i < fm1.hPCL.DevicePorts[fm1.DeviceType];i++)
			{
				bool ok = false;
				if((fm1.RENV[SelAx].renv1 & 0x0800) != 0)
				{
					if((Regdata & msk) == 0)ok = true;
				}
				fm1.OutPort[SelAx,i] = ok;
				Regdata = Regdata>>1;
			}
		}
		//-----------------------------
		
		public void SetPoditionPortComboBox(int SelAx,ComboBox cb)
		{
		}
		public void SetStartPortComboBox(ComboBox cb)
		{
			int ds,ax;
			// Lists, for up to four selected axes (a negative NowSelAxis entry means none) whose
			// renv1 has bit 0x0800 set, each port whose direction bit is set. Each item is
			// numbered (axis<<3)|port, so axis 5, port 1 gives 41.
			cb.Items.Clear();
			for(int i = 0;i < 4;i++)
			{
				int wn = fm1.NowSelAxis[i];
				if(wn >= 0)
				{
					uint wk = fm1.RENV[wn].renv1;
					if((wk & 0x0800) == 0x0800)
					{
						wk = wk >> RSPD;
						int id = 0x01;
						for(int j = 0;j < fm1.hPCL.DevicePorts[fm1.DeviceType];j++)
						{
							if((wk & id) == 0x0001){
								ds = wn >> 2 & 3;
								ax = wn & 3;
								int num = (wn<<3) | j;
								Form1.CmbObject item = new Form1.CmbObject(num,fm1.hEP.MakeStartSignal(ds,ax,j));
								cb.Items.Add(item);
							}
							wk = wk >> 1;
						}
					}
				}
			}
		}

		public void SendImmediate_PileUp()
		{
			// Appended last by both read batches, just before SendUsb.
			fm1.PileUpBuffer[fm1.index++] = 0x87;
		}

		//**********************************************

		//-----------------------------
		public uint Read_Status_PileUp(int ds,int jk,int dsc)
		{
			uint SendSize = 0;
			// With jk 0 nothing is piled and 0 is returned. Otherwise the frame is a header, the
			// reply count wk (set bits of jk within MaxDsAxis), the selector byte, wk zero
			// placeholders and two trailer triples. Returns 1 + wk, the reply bytes this request
			// adds; for example, jk 0b0101 returns 3.
			if(jk > 0)
			{
				int wk = 0;
				for(int j = 0,msk=0x01;j < fm1.MaxDsAxis;j++){
					if((jk&msk) == msk)wk++;
					msk = msk<<1;
				}
				SendSize = 1;
				fm1.PileUpBuffer[fm1.index++] = 0x80;
				fm1.PileUpBuffer[fm1.index++] = 0x00;
				fm1.PileUpBuffer[fm1.index++] = 0x1B;
				fm1.PileUpBuffer[fm1.index++] = 0x35;

				fm1.PileUpBuffer[fm1.index++] = (byte)wk;
				fm1.PileUpBuffer[fm1.index++] = 0x00;
				// << binds tighter than |, so ds 2 and jk 3 give 0x30 | 0x80 | 0x03 = 0xB3.
				fm1.PileUpBuffer[fm1.index++] = (byte)(0x30 | ds << 6 | jk);

				for(int g = 0;g < wk;g++)
				{
					fm1.PileUpBuffer[fm1.index++] = 0x00;
					SendSize++;
				}
				fm1.PileUpBuffer[fm1.index++] = 0x80;
				fm1.PileUpBuffer[fm1.index++] = 0x18;
				fm1.PileUpBuffer[fm1.index++] = 0x1B;
				fm1.PileUpBuffer[fm1.index++] = 0x80;
				fm1.PileUpBuffer[fm1.index++] = 0x18;
				fm1.PileUpBuffer[fm1.index++] = 0x1B;
			}
			return SendSize;
		}
		//-----------------------------
		public uint Read_Port_PileUp(int ds,int jk,int dsc)
		{
			uint SendSize = 0;
			if(jk > 0)
			{
				int wk = 0;
				for(int j = 0,msk=0x01;j < fm1.MaxDsAxis;j++){
					if((jk&msk) == msk)wk++;
					msk = msk<<1;
				}
				SendSize = 1;
				fm1.PileUpBuffer[fm1.index++] = 0x80;
				fm1.PileUpBuffer[fm1.index++] = 0x00;
				fm1.PileUpBuffer[fm1.index++] = 0x1B;
				fm1.PileUpBuffer[fm1.index++] = 0x35;

				fm1.PileUpBuffer[fm1.index++] = (byte)wk;
				fm1.PileUpBuffer[fm1.index++] = 0x00;
				fm1.PileUpBuffer[fm1.index++] = (byte)(0x20 | ds << 6 | jk);

				for(int g = 0;g < wk;g++)
				{
					fm1.PileUpBuffer[fm1.index++] = 0x00;
					SendSize++;
				}
				fm1.PileUpBuffer[fm1.index++] = 0x80;
				fm1.PileUpBuffer[fm1.index++] = 0x18;
				fm1.PileUpBuffer[fm1.index++] = 0x1B;
				fm1.PileUpBuffer[fm1.index++] = 0x80;
				fm1.PileUpBuffer[fm1.index++] = 0x18;
				fm1.PileUpBuffer[fm1.index++] = 0x1B;
			}
			return SendSize;
		}
		//-----------------------------
		public uint Read_REG_PileUp(int ds,int jk,int RegNum)
		{
			uint SendSize = 0;
			if(jk > 0)
			{
				int wk = 0;
				for(int j = 0,msk=0x01;j < fm1.MaxDsAxis;j++){
					if((jk&msk) == msk)wk++;
					msk = msk<<1;
				}
				SendSize = 2;
				fm1.PileUpBuffer[fm1.index++] = 0x80;
				fm1.PileUpBuffer[fm1.index++] = 0x00;
				fm1.PileUpBuffer[fm1.index++] = 0x1B;
				fm1.PileUpBuffer[fm1.index++] = 0x35;

				// The length counts one register code plus RegByte bytes per selected axis.
				// Returns 2 + wk * RegByte; one axis reading RSTS (2 bytes) returns 4.
				fm1.PileUpBuffer[fm1.index++] = (byte)((wk * RegByte[RegNum])+1);
				fm1.PileUpBuffer[fm1.index++] = 0x00;
				fm1.PileUpBuffer[fm1.index++] = (byte)(ds << 6 | 0x10 | jk);
				fm1.PileUpBuffer[fm1.index++] = RegR[RegNum];
				for(int g = 0;g < wk;g++)
				{
					for(int r = 0;r < RegByte[RegNum];r++){
						fm1.PileUpBuffer[fm1.index++] = 0x00;
						SendSize++;
					}
				}
				fm1.PileUpBuffer[fm1.index++] = 0x80;
				fm1.PileUpBuffer[fm1.index++] = 0x18;
				fm1.PileUpBuffer[fm1.index++] = 0x1B;
				fm1.PileUpBuffer[fm1.index++] = 0x80;
				fm1.PileUpBuffer[fm1.index++] = 0x18;
				fm1.PileUpBuffer[fm1.index++] = 0x1B;
			}
			return SendSize;
		}
		//-----------------------------
		public void PickUpStatus_port(int Selax,int ofset,ref byte[] ReadBuffer)
		{
			// Single-axis reply layout: the status byte sits at ofset and the port byte two bytes
			// later.
			fm1.MSTS[Selax] = ReadBuffer[ofset];
			fm1.PORT[Selax] = ReadBuffer[ofset+2];
		}
		//-----------------------------
		public void PickUpStatus_port_rsts_all(int ds,int ax,ref int ofset,ref byte[] ReadBuffer)
		{
			// Walks one group's reply: status bytes for the selected axes in bit order, skip 1,
			// port bytes, skip 2, two-byte RSTS words, skip 1. That consumes 4*wk + 4 bytes, the
			// sum of the three PileUp return values, so the next call starts at the next group's
			// data.
			TBytes wk = new TBytes();
			int SelCount = 0;
			int[] wn = new int[4];

			// Clearing Byte2 and Byte3 keeps Word to the 16-bit value assembled from Byte0 and
			// Byte1.
			wk.Byte2 = 0;
			wk.Byte3 = 0;
			int msk = 1;
			int AxCount = 0;
			for(;msk < 16;){
				if((ax & msk) < 1){
					msk = msk<<1;
					AxCount++;
					continue;
				}
				int wd = ds<<2 | AxCount;
				fm1.MSTS[wd] = ReadBuffer[ofset++];
				wn[SelCount++] = wd;
				msk = msk<<1;
				AxCount++;
			}
			ofset = ofset+1;
			for(int i = 0;i < SelCount;i++)
			{
				fm1.PORT[wn[i]] = ReadBuffer[ofset++];
			}
			ofset = ofset+2;
			int k = 0;
			while(k < SelCount)
			{
				wk.Byte0 = ReadBuffer[ofset++];
				wk.Byte1 = ReadBuffer[ofset++];
				// Column 9 is RSTS.
				fm1.REGD[wn[k],9] = wk.Word;
				k++;
			}
			ofset = ofset+1;
		}
		//-----------------------------
		public void PickUpRegdat(int SelAx,int TargetReg,ref int ofset,ref byte[] ReadBuffer)
		{
			// Assembles 1 to 3 reply bytes, low byte first, as given by RegByte, and advances
			// ofset past them. The fresh struct starts zeroed, so unused high bytes stay 0.
			TBytes wk = new TBytes();
			wk.Byte3 = 0;
			wk.Byte0 = ReadBuffer[ofset++];
			if(RegByte[TargetReg] >= 2){
				wk.Byte1 = ReadBuffer[ofset++];
			}
			if(RegByte[TargetReg] == 3){
				wk.Byte2 = ReadBuffer[ofset++];
			}
			fm1.REGD[SelAx,TargetReg] = wk.Word;
		}
		//-----------------------------
		public FTDI.FT_STATUS Read_STATUS_PORT_ControllAll(ref byte[] ReadBuffer,ref bool error)
		{
			FTDI.FT_STATUS sts = FTDI.FT_STATUS.FT_OK;
			uint SendSize = 0;
			// Appends to whatever is already queued in PileUpBuffer. SendSize totals the expected
			// reply bytes and is passed to LSI_Read_first as the read count.
			for(int i = 0;i < fm1.ControlCnt;i++)
			{
				uint r1 = Read_Status_PileUp(fm1.ControlDs[i],fm1.ControlAx[i],fm1.ControlAc[i]);
				uint r2 = Read_Port_PileUp(fm1.ControlDs[i],fm1.ControlAx[i],fm1.ControlAc[i]);
				uint r3 = Read_REG_PileUp(fm1.ControlDs[i],fm1.ControlAx[i],RSTS);
				SendSize += r1 + r2 + r3;
			}

			SendImmediate_PileUp();
			sts = SendUsb();
			if(sts == FTDI.FT_STATUS.FT_OK)
			{
				sts = fm1.hFTDI.LSI_Read_first(ref ReadBuffer,ref SendSize);
				if(sts == FTDI.FT_STATUS.FT_OK)
				{
					int k = 0;
					// Parsing starts at offset 1 and advances through each group in the order the
					// requests were piled.
					int m = 1;
					for(;k < fm1.ControlCnt;k++)
					{
						PickUpStatus_port_rsts_all(fm1.ControlDs[k],fm1.ControlAx[k],ref m,ref ReadBuffer);
					}
				}
			}
			return sts;
		}
		//-----------------------------
		public FTDI.FT_STATUS Read_STATUS_PORT_TimerAll(ref byte[] ReadBuffer)
		{
			FTDI.FT_STATUS sts = FTDI.FT_STATUS.FT_OK;
			uint SendSize = 0;
			// Discards any frames still queued before building this batch.
			fm1.index = 0;
			for(int i = 0;i < Form1.MaxAxis;i++)
			{
				if(fm1.UseDevNo[i])
				{
					int wk = i;
					int ds = (wk>>2 & 0x03);
					// Each used axis is queried alone, as a one-hot mask within its group.
					int ax = 1<<(wk & 0x03);
					uint r1 = Read_Status_PileUp(ds,ax,1);
					uint r2 = Read_Port_PileUp(ds,ax,1);
					uint r3 = Read_REG_PileUp(ds,ax,RSTS);
					SendSize += r1 + r2 + r3;
				}
			}

			SendImmediate_PileUp();
			sts = SendUsb();
			if(sts == FTDI.FT_STATUS.FT_OK)
			{
				sts = fm1.hFTDI.LSI_Read_first(ref ReadBuffer,ref SendSize);
				int r = 1;

				// Parsing stops at the first read failure.
				for(int i = 0;i < Form1.MaxAxis && sts == FTDI.FT_STATUS.FT_OK;i++)
				{
					if(fm1.UseDevNo[i])
					{
						int wSelAx = i;
						PickUpStatus_port(wSelAx,r,ref ReadBuffer);
						// Per axis this consumes 8 bytes (status, gap, port, two more, 2-byte
						// RSTS, gap), matching the 2 + 2 + 4 bytes counted for its three requests.
						r += 1+4;
						PickUpRegdat(wSelAx,RSTS,ref r,ref ReadBuffer);
						r += 1;
					}
				}
			}
			return sts;
		}
		//-----------------------------
		//-----------------------------
		public void Write_REG_PileUp(uint RegD,int ds,int jk,byte RegNum)
		{
			// Overlays the value so its bytes can be emitted lowest first; on little-endian hosts
			// Byte0 is the least significant byte. Only RegByte bytes follow the write code; for
			// example, RFL writes 0x1234 as 0x34, 0x12.
			TBytes tbreg = new TBytes();
			tbreg.Word = RegD;

			fm1.PileUpBuffer[fm1.index++] = 0x80;
			fm1.PileUpBuffer[fm1.index++] = 0x00;
			fm1.PileUpBuffer[fm1.index++] = 0x1B;
			fm1.PileUpBuffer[fm1.index++] = 0x11;
			fm1.PileUpBuffer[fm1.index++] = (byte)(1+RegByte[RegNum]);
			fm1.PileUpBuffer[fm1.index++] = 0x00;
			fm1.PileUpBuffer[fm1.index++] = (byte)(ds<<6 | jk);
			fm1.PileUpBuffer[fm1.index++] = RegW[RegNum];
			fm1.PileUpBuffer[fm1.index++] = tbreg.Byte0;
			if(RegByte[RegNum] >= 2){
				fm1.PileUpBuffer[fm1.index++] = tbreg.Byte1;
			}
			if(RegByte[RegNum] == 3){
				fm1.PileUpBuffer[fm1.index++] = tbreg.Byte2;
			}
			fm1.PileUpBuffer[fm1.index++] = 0x80;
			fm1.PileUpBuffer[fm1.index++] = 0x18;
			fm1.PileUpBuffer[fm1.index++] = 0x1B;
			fm1.PileUpBuffer[fm1.index++] = 0x80;
			fm1.PileUpBuffer[fm1.index++] = 0x18;
			fm1.PileUpBuffer[fm1.index++] = 0x1B;
		}
		//-----------------------------
		public void Write_COM_PileUp(int ds,int jk,byte comm)
		{
			// A one-byte command frame addressed with the same ds/jk selector as register writes.
			fm1.PileUpBuffer[fm1.index++] = 0x80;
			fm1.PileUpBuffer[fm1.index++] = 0x00;
			fm1.PileUpBuffer[fm1.index++] = 0x1B;
			fm1.PileUpBuffer[fm1.index++] = 0x11;
			fm1.PileUpBuffer[fm1.index++] = 0x01;
			fm1.PileUpBuffer[fm1.index++] = 0x00;
			fm1.PileUpBuffer[fm1.index++] = (byte)(ds<<6 | jk);
			fm1.PileUpBuffer[fm1.index++] = comm;
			fm1.PileUpBuffer[fm1.index++] = 0x80;
			fm1.PileUpBuffer[fm1.index++] = 0x18;
			fm1.PileUpBuffer[fm1.index++] = 0x1B;
			fm1.PileUpBuffer[fm1.index++] = 0x80;
			fm1.PileUpBuffer[fm1.index++] = 0x18;
			fm1.PileUpBuffer[fm1.index++] = 0x1B;
		}
		//-----------------------------
		public FTDI.FT_STATUS Write_COM(int SelAx,byte comm)
		{
			FTDI.FT_STATUS ret = FTDI.FT_STATUS.FT_OK;
			int ds = (SelAx>>2 & 0x03);
			int ax = 1<<(SelAx & 0x03);
			// SendUsb flushes the whole buffer, so frames piled earlier go out together with this
			// command.
			Write_COM_PileUp(ds,ax,comm);
			ret = SendUsb();
			return ret;
		}

		//-----------------------------
		public void Write_PORT_PileUp(int ds,int jks,byte[] port)
		{
			// Turns the one-hot mask back into an axis number. jks values 1 and anything else
			// leave the axis bits at 0.
			int Selax = (ds << 2);
			if(jks == 2){
				Selax |= 1;
			}
			else if(jks == 4){
				Selax |= 2;
			}
			else if(jks == 8){
				Selax |= 3;
			}
			Write_REG_PileUp(port[0] | fm1.RENV[Selax].renv5,ds,jks,RIOP);
		}
		//-----------------------------
		public FTDI.FT_STATUS SendUsb()
		{
			FTDI.FT_STATUS sts = FTDI.FT_STATUS.FT_OK;
			// With nothing queued, nothing is written and FT_OTHER_ERROR is returned. After a
			// write, index resets no matter what status came back.
			if(fm1.index > 0)
			{
				sts = fm1.hFTDI.LSI_Write(fm1.PileUpBuffer,fm1.index);
				fm1.index = 0;
			}
			else sts = FTDI.FT_STATUS.FT_OTHER_ERROR;
			return sts;
		}
		//-----------------------------
		public void PicUpCounter(int SelAx,int ofset,ref byte[] ReadBuffer)
		{
			// Three counter bytes, low first; the top byte is zeroed.
			TBytes wk = new TBytes();
			wk.Byte0 = ReadBuffer[ofset++];
			wk.Byte1 = ReadBuffer[ofset++];
			wk.Byte2 = ReadBuffer[ofset++];
			wk.Byte3 = 0;
			fm1.COUNTER[SelAx] = wk.Word;
		}
		//-----------------------------
		public int OneSetExecute(Form1 f,int NowFlag,int SelTag,ref int WaitCom)
		{
			return 0;
		}
		//------ｽﾀｰﾄ前のｽﾃｰﾀｽﾁｪｯｸ------------
		public bool StopCheck(int SelAx)
		{
			bool ret = false;
			// Status bit 0x08 clear is reported as stopped. GetStatusMessage uses the same bit.
			if((fm1.MSTS[SelAx] & 0x08) == 0){
				ret = true;
			}
			return ret;
		}

		//-------------------------
		public void OneSet_REG_PileUp(ref int dp,int ds,int jk,int SelAx)
		{
			// Consumes seven words from hEP.REG_D starting at dp, and leaves dp just past them for
			// the caller's next set. Six are piled as RMV..RDP register writes. The seventh
			// supplies two command bytes.
			uint wk;
			byte comreg;

			for(int i = 0;i < 6;i++)
			{
				Write_REG_PileUp(fm1.hEP.REG_D[dp++],ds,jk,(byte)WriteOrder[i]);
			}
			wk = fm1.hEP.REG_D[dp++];
			comreg = (byte)((wk >> 24) & 0xFF);
			comreg |= 0xC0;
			// The first Write_COM flushes the piled register writes ahead of the command, so the
			// registers reach the controller before either command byte.
			Write_COM(SelAx,comreg);
			comreg = (byte)((wk >> 8) & 0xFF);
			comreg |= 0x40;
			Write_COM(SelAx,comreg);
		}
		//-------------------------
		public string GetPortAttribute(int SelAx, int ps)
		{
			// Only ports 0 and 1 can read "IN", from their direction bit in renv1 shifted by 12.
			// Every other port reports "OUT".
			string wk2 = "OUT";
			if(ps < 2){
				int msk = 1 << ps;
				uint wk = fm1.RENV[SelAx].renv1>>RSPD;
				if((wk & msk) == msk)wk2 = "IN";
			}
			return wk2;
		}
		//-------------------------
		public void ChangeEx(int SelAx,int SelPort,bool init)
		{
			int wk = fm1.PORT[SelAx] & 0x0F;
			if(init){
				wk = fm1.PORT[SelAx] & 0x0F;
			}
			// ExPort and CdPort hold a bit position in column 0, a polarity in column 1 and an
			// enable in column 2. A zero enable leaves that bit untouched. For SelPort 0, Ex is
			// set when its polarity is 0 and Cd when its polarity is nonzero. For SelPort 1, both
			// set when their polarity is nonzero. Any other SelPort sets Ex on nonzero polarity
			// and Cd on zero.
			int exr = 1 << fm1.ExPort[SelAx,0];
			int cdr = 1 << fm1.CdPort[SelAx,0];
			if(fm1.ExPort[SelAx,2] == 0)exr = 0;
			if(fm1.CdPort[SelAx,2] == 0)cdr = 0;

			if(SelPort == 0){
				if(fm1.ExPort[SelAx,1] == 0) wk |= exr;
				else wk &= ~exr;
				if(fm1.CdPort[SelAx,1] == 0) wk &= ~cdr;
				else wk |= cdr;
			}
			else if(SelPort == 1){
				if(fm1.ExPort[SelAx,1] == 0) wk &= ~exr;
				else wk |= exr;
				if(fm1.CdPort[SelAx,1] == 0) wk &= ~cdr;
				else wk |= cdr;
			}
			else{
				if(fm1.ExPort[SelAx,1] == 0) wk &= ~exr;
				else wk |= exr;
				if(fm1.CdPort[SelAx,1] == 0) wk |= cdr;
				else wk &= ~cdr;
			}
			int ds = (SelAx>>2 & 0x03);
			int ax = 1<<(SelAx & 0x03);
			// Only piled; a later SendUsb delivers it.
			Write_REG_PileUp((uint)wk,ds,ax,RIOP);
		}
		//-------------------------
		public void Inching(int SelAx,int SelPort)
		{
			// A negative SelPort selects command 0x4C and its magnitude is used. For example, -50
			// writes RMV 50. RFH is then set to 100 and command 0x11 follows, all piled without
			// sending.
			byte wk = 0x44;
			if(SelPort < 0){
				SelPort = 0 - SelPort;
				wk = 0x4C;
			}
			int ds = (SelAx>>2 & 0x03);
			int ax = 1<<(SelAx & 0x03);
			Write_COM_PileUp(ds,ax,wk);
			Write_REG_PileUp((uint)SelPort,ds,ax,0);
			Write_REG_PileUp(100,ds,ax,2);
			Write_COM_PileUp(ds,ax,0x11);
		}
		//-------------------------
		public string GetStatusMessage(int SelAx)
		{
			string wk = "";
			uint wkreg = fm1.REGD[SelAx,RSTS];
			uint wk0 = fm1.MSTS[SelAx];
			uint wk1 = fm1.PORT[SelAx];
			// The text is built from Tun_str rows for the current language fm1.Lng. The port lines
			// are added only when PORT bit 0x80 is clear.
			fm1.hTU.ToolTipType = 0;
			if((wk0 & 0x08) == 0) wk += fm1.Tun_str[fm1.Lng,1];
			else wk += fm1.Tun_str[fm1.Lng,50];
			if((wk0 & 0x40) != 0) wk += fm1.Tun_str[fm1.Lng,5];	//X的
			if((wk0 & 0x80) != 0) wk += fm1.Tun_str[fm1.Lng,7];	//ZERO
			
			if((wkreg & 0x01) != 0) wk = wk + "\n"+fm1.Tun_str[fm1.Lng,37];	//脱周38
			if((wkreg & 0x02) != 0) wk = wk + "\n"+fm1.Tun_str[fm1.Lng,36];	//寒磁37
			if((wkreg & 0x04) != 0) wk = wk + "\n"+fm1.Tun_str[fm1.Lng,38];		//定元39
			if((wkreg & 0x08) != 0) wk = wk + "\n"+fm1.Tun_str[fm1.Lng,46];	//STP02
			if((wkreg & 0x10) != 0) wk = wk + "\n"+fm1.Tun_str[fm1.Lng,47];	//STP03
			if((wkreg & 0x20) != 0) wk = wk + "\n"+fm1.Tun_str[fm1.Lng,49];	//STP02
			if((wkreg & 0x40) != 0) wk = wk + "\n"+fm1.Tun_str[fm1.Lng,48];	//STP03

			if((wk1 & 0x0080) == 0){
				wk = wk + "\n\n"+fm1.Tun_str[fm1.Lng,55];
				if((wk1 & 0x0010) == 0)wk = wk + "\n"+fm1.Tun_str[fm1.Lng,51];
				else wk = wk + "\n"+fm1.Tun_str[fm1.Lng,52];
				if((wk1 & 0x0020) == 0)wk = wk + "\n"+fm1.Tun_str[fm1.Lng,53];
				else wk = wk + "\n"+fm1.Tun_str[fm1.Lng,54];
			}
			return wk;
		}
		//--------------------------
		private void Wait_HighPrecise(uint time)
		{
			// Busy-waits on the calling thread for the given number of milliseconds. It restarts
			// the clock if the first reading is already at least 1 ms.
			System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch(); 
			clock.Reset();//カウンターリセット
			clock.Start();//時間の測定開始

			System.TimeSpan ts = clock.Elapsed;//カウント時間の取得
			int zero = (int)ts.TotalMilliseconds;		//初期化時間に依存する差を補正;
			if(zero != 0) clock.Restart();
			while((int)ts.TotalMilliseconds < time)
			{
				ts = clock.Elapsed;
			}
			clock.Stop();
		}
		//-------------------------
		public void PCL_initial()
		{
			bool ok = false;
			// For each used axis, piles RENV and RMG writes. Axes with renv1 bit 0x800 clear also
			// get hPCL commands.
			for(int i = 0;i < Form1.MaxAxis;i++)
			{
				if(fm1.UseDevNo[i])
				{
					int ds = (i>>2 & 0x03);
					int ax = 1<<(i & 0x03);
					Write_REG_PileUp(fm1.RENV[i].renv1,ds,ax,RENV);
					Write_REG_PileUp(fm1.RENV[i].rmg,ds,ax,RMG);
					if((fm1.RENV[i].renv1 & 0x800) ==0)
					{
						ok = true;
						if((fm1.AutoExOn & 0x8000) == 0x8000)
							fm1.hPCL.Write_COMr_PileUp(ds,ax,0xC4);	//EX-ｵｰﾄON For Linear
						else
							fm1.hPCL.Write_COMr_PileUp(ds,ax,0xC0);	//EX-ｵｰﾄON For Stepping
						fm1.hPCL.Write_COMr_PileUp(ds,ax,0x50);	//ON
					}
				}
			}
			// The piled register writes are sent only when at least one axis had bit 0x800 clear;
			// otherwise they stay in PileUpBuffer.
			if(ok)
			{
				SendUsb();
				Wait_HighPrecise(100);
				for(int i = 0;i < Form1.MaxAxis;i++)
				{
					if(fm1.UseDevNo[i])
					{
						if((fm1.RENV[i].renv1 & 0x800) ==0)
						{
							int ds = (i>>2 & 0x03);
							int ax = 1<<(i & 0x03);
							//安全のためどのように使っていてもこっち
							fm1.hPCL.Write_COMr_PileUp(ds,ax,0xC4);	//DETA ODO
						}
					}
				}
			}
		}
		//-------------------------
		public uint CounterReadPileUp(int num,int[] CrDs,int[] CrAx)
		{
			// Returns the expected reply size for the counter read of group num.
			return Read_REG_PileUp(CrDs[num],CrAx[num],RCUN);
		}
		//-------------------------
		[StructLayout(LayoutKind.Explicit)]
		public struct TBytes{
			[FieldOffset(0)] public byte Byte0;
			[FieldOffset(1)] public byte Byte1;
			[FieldOffset(2)] public byte Byte2;
			[FieldOffset(3)] public byte Byte3;
			[FieldOffset(0)] public uint Word;
		}
	}
}
