/*
 * Routes TCP traffic through one shared NetWork connection. Init creates the connection and makes
 * recv its receive handler. recv turns nonzero error codes into UI prompts and passes other bodies
 * to decode, which stores the decoded object for ids that have both a decoder and a callback.
 * Update pumps sending and receiving, then runs the stored callbacks in arrival order. SessionID,
 * Key, Reset and send use the connection without a null check, so Init must come first, while
 * Connect, IsConnect, Close and Update check it.
 */
using System;
using System.Collections.Generic;

namespace ZalviTix 
{
    class SessionMgr
    {
        /// <summary>
        /// One decoded message waiting for its callback: the id selects the SynCallBacks entry, and
        /// obj is that callback's argument.
        /// </summary>
        private class PackObj
        {
            public UInt32 synid;
            public object obj;
        }
        private NetWork _netTcp;

        /// <summary>
        /// Each map keys on a message id; the first registration for an id is kept and later ones
        /// are ignored.
        /// </summary>
        private Dictionary<uint, FuncDelegateEn> EncodingMap = new Dictionary<uint, FuncDelegateEn>();
        private Dictionary<uint, FuncDelegateDe> DecodingMap = new Dictionary<uint, FuncDelegateDe>();
        private Dictionary<uint, CallBackFunc> SynCallBacks = new Dictionary<uint, CallBackFunc>();	

        /// <summary>
        /// Filled by decode and emptied by callback, so it holds the messages decoded since the
        /// last callback run.
        /// </summary>
        private List<PackObj> recvPackList = new List<PackObj>();	

        /// <summary>
        /// SessionID and Key are write-only and forward straight to the connection.
        /// </summary>
        public uint SessionID
        {
            set 
            { 
                _netTcp.PlayerId = value; 
            }
        }	

        private SessionMgr() {}
        
        /// <summary>
        /// Created eagerly through the private constructor; Singleton returns this instance, and
        /// Init fills in its connection.
        /// </summary>
        static SessionMgr _singleton = new SessionMgr();
        public string Key
        {
            set 
            {
                _netTcp.Key = value;
            }
        }

        public void Init(string ip, int port)
        {
            _netTcp = new NetWork(ip, port);
            _netTcp.RegRecvCallback(recv);
        }

        public bool Reset(string ip, int port)
        {
            _netTcp.Reset(ip, port);

            return true;
        }

        public static SessionMgr Singleton()
        {
            return _singleton;
        }

        public void RegReqMessage(UInt32 c2sId, FuncDelegateEn encodingImp)
        {
            if (EncodingMap.ContainsKey(c2sId) == false) 
            {
                EncodingMap.Add(c2sId, encodingImp);
            }
        }

        /// <summary>
        /// The decoder and the callback are checked separately, so a call can add one of them when
        /// only the other was already registered.
        /// </summary>
        public void RegSynMessage(UInt32 s2cId, FuncDelegateDe decodingImp, CallBackFunc callbackImp)
        {
            if (DecodingMap.ContainsKey(s2cId) == false)
            {
                DecodingMap.Add(s2cId, decodingImp);
            }
            if (SynCallBacks.ContainsKey(s2cId) == false) 
            {
                SynCallBacks.Add(s2cId, callbackImp);
            }
        }

        private byte[] encoding(IMessage msgStruct)
        {
            return GenericBuilder.GenericsEncode(msgStruct);
        }

        /// <summary>
        /// Ignores dwlen and decodes the whole buffer as one message under msgId.
        /// </summary>
        private void decoding_l2c(uint msgId, UInt32 dwlen, byte[] byBuff)
        {
            decode(msgId, byBuff);
        }

        /// <summary>
        /// Splits a batch of records, each a 2-byte id, a 2-byte body length and then the body, and
        /// decodes them in order. len counts the header and body bytes consumed. With dwlen 10, a
        /// record with a 2-byte body brings len to 6. A following record with a 4-byte body would
        /// bring it to 14, so the loop logs an error and stops, keeping only the first record.
        /// </summary>
        private void decoding_s2c(uint msgId, UInt32 dwlen, byte[] byBuff)
        {
            BuffParser par = new BuffParser(byBuff);
            UInt32 len = 0;
            while (len < dwlen)
            {
                UInt32 protoId = par.PopUint16();
                UInt32 bodyLen = par.PopUint16();
                len += (bodyLen + 4);
                if (len > dwlen)
                {
                    UnityEngine.Debug.LogError("message protocol error!!");
                    break;
                }

                byte[] bodyBuff = par.PopBytes((int)bodyLen);
                decode(protoId, bodyBuff);
            }
        }

        /// <summary>
        /// Every queued pack's callback gets its decoded object in arrival order, and the queue is
        /// emptied afterwards.
        /// </summary>
        private void callback() 
        {
            foreach( var pack in recvPackList) 
            {
                // decode queues only ids present in SynCallBacks, and no entries are removed, so
                // this lookup finds its key.
                SynCallBacks[pack.synid].Invoke(pack.obj);
            }

            recvPackList.Clear();
        }

        private void decode(uint synid, byte[] buff)
        {
            // Both checks come before decoding, so an id missing either its decoder or its
            // callback is dropped without being decoded.
            if (DecodingMap.ContainsKey(synid) == false)
            {
                return;
            }

            if (SynCallBacks.ContainsKey(synid) == false)
            {
                return;
            }

            object resStruct = DecodingMap[synid].Invoke(buff);
            recvPackList.Add(new PackObj() { synid = synid, obj = resStruct});
        }

        public void send(IMessage msgStruct, bool bloading)
        {
            // While disconnected the message is dropped; nothing here keeps it for later.
            if (_netTcp.IsConnect() == false)
            {
                return;
            }

            byte [] buff = encoding(msgStruct);
            _netTcp.Send(buff, msgStruct.ProtoKind, msgStruct.MSGID, bloading);
        }

        public void resend()
        {
            _netTcp.ReSend();
        }

        /// <summary>
        /// A nonzero err ends handling at the final return: the body is not decoded and at most a
        /// prompt is shown. Most codes show the MessageCtrl message with the same number. Code 17,
        /// and codes with no branch such as 7 or 10, show nothing.
        /// </summary>
        public void recv(uint protokind, uint msgId, uint err, UInt32 len, byte[] byBuff)
        {
            if (err != 0) 
            {
               
                if (err  == 1)
                {
                    UISingleton<MessageCtrl>.Instance.Show(1, UIMessageType.OKBtn);
                    //NetMsgKindSendError
                }
                else if (err == 2)
                {
                    UISingleton<MessageCtrl>.Instance.Show(2, UIMessageType.OKBtn);
                    //NetBagCountLimit
                    
                }
                else if (err == 3)
                {
                    UISingleton<MessageCtrl>.Instance.Show(3, UIMessageType.OKBtn);
                    //NetDatabaseError
                }
                else if (err == 4)
                {
                    UISingleton<MessageCtrl>.Instance.Show(4, UIMessageType.OKBtn);
                    //NetNameExist
                }
                else if(err == 5)
                {
                    // Codes 5 and 6 open the prompt box panel instead, after setting its data to
                    // (1, 0) or (0, 0).
                    UISingleton<PromptboxCtrl>.Instance.SetData(1, 0);
                    UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
                    //NetTimeSpeedNeedMoney
                }
                else if (err == 6)
                {
                    UISingleton<PromptboxCtrl>.Instance.SetData(0, 0);
                    UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
                    //NetBuildNeedMoney
                }
                else if (err == 8)
                {
                    //<I 地图版本号不匹配
                    UISingleton<MessageCtrl>.Instance.Show(8, UIMessageType.OKBtn);
                    //NetMapVersionError
                }
                else if (err == 9)
                {
                    //NetBagCapacityLimit
                    UISingleton<MessageCtrl>.Instance.Show(9, UIMessageType.OKBtn);
                }
                else if (err == 11)
                {
                    //NetFriendLimit
                    UISingleton<MessageCtrl>.Instance.Show(11, UIMessageType.OKBtn);
                }
                else if (err == 13)
                {
                    //NetHaveHortosia
                    UISingleton<MessageCtrl>.Instance.Show(13, UIMessageType.OKBtn);
                }
                else if (err == 14)
                {
                    //NetDontAddFriendYourself
                    UISingleton<MessageCtrl>.Instance.Show(14, UIMessageType.OKBtn);
                }
                else if (err == 15)
                {
                    //NetAddFriendSucceedInfoAgree
                    UISingleton<MessageCtrl>.Instance.Show(15, UIMessageType.OKBtn);
                }
                else if (err == 16)
                {
                    //NetOwnedScene
                    UISingleton<MessageCtrl>.Instance.Show(16, UIMessageType.none);
                }
				else if (err == 17)
				{
                    //NetSucceededToLottery UIDrawpanel
				}
				else if (err == 18)
                {
                    //NetApplyJoinGuild
                    UISingleton<MessageCtrl>.Instance.Show(18, UIMessageType.OKBtn);
                }
				else if (err == 19)
                {
                    //NetRefuseJoinGuild
                    UISingleton<MessageCtrl>.Instance.Show(19, UIMessageType.OKBtn);
                }
				else if (err == 20)
				{
					UISingleton<MessageCtrl>.Instance.Show(20, UIMessageType.none);
				}
				else if (err == 1001)
				{
					// NetBuySucceed

					// 检索购车界面
					if (UISingleton<CarsShopCtrl>.Instance.m_UICarsShopView == null)
					{						
						//没找到界面将 模型视图的购买成功提示信息展示出来
						UISingleton<MessageCtrl>.Instance.Show(7, UIMessageType.none);
						// Leaves recv early; OnBuySucceed is called only when the car shop view
						// exists.
						return;
					}

					UISingleton<CarsShopCtrl>.Instance.OnBuySucceed();
				}
				else if (err == 1002)
				{
					//NetBuySucceed
					UISingleton<MessageCtrl>.Instance.Show(7, UIMessageType.none);
				}else if (err == 30)
				{
					//NetCheckFail
					UISingleton<MessageCtrl>.Instance.Show(30, UIMessageType.none);
				}
                else if (err == 31)
                {
                    //NetBarOutOfService
                    UISingleton<MessageCtrl>.Instance.Show(31, UIMessageType.none);
                }
                else if (err == 32)
                {
                    //NetRepeatReward
                    UISingleton<MessageCtrl>.Instance.Show(32, UIMessageType.none);
                }
                else if (err == 33)
                {
                    //NetRewardSuccess
                    UISingleton<MessageCtrl>.Instance.Show(33, UIMessageType.none);
                }
                else if (err == 1003)
				{
					//NetMoneyNotEnough
					UISingleton<MessageCtrl>.Instance.Show(1003, UIMessageType.none);
				}
				else if (err == 1004)
				{
					//NetMaxCarNumNotEnough
					UISingleton<MessageCtrl>.Instance.Show(1004, UIMessageType.none);
				}else if (err == 29)
				{
					//NetLVNotEnough
					UISingleton<MessageCtrl>.Instance.Show(29, UIMessageType.none);
				}
				else if (err == 1005)
				{
					//NetSellFailCarIsUse
					UISingleton<MessageCtrl>.Instance.Show(1005, UIMessageType.none);
				}
				else if (err == 1006)
				{
					//NetSellSucceed
					UISingleton<CarExchangeCtrl>.Instance.OnSellOutSucceed();
					UISingleton<MessageCtrl>.Instance.Show(1006, UIMessageType.none);
				}
				else if (err == 1007)
				{
					//NetRepairSucceed
					UISingleton<MessageCtrl>.Instance.Show(1007, UIMessageType.none);
				}
				else if (err == 1008)
				{
					//NetRepairCarMoneyNotEnough
					UISingleton<MessageCtrl>.Instance.Show(1008, UIMessageType.none);
				}
				else if (err == 1009)
				{
					//NetRepairErrorNotCar
					UISingleton<MessageCtrl>.Instance.Show(1009, UIMessageType.none);
				}
				else if (err == 1010)
				{
					//NetRepairErrorNotNeed
					UISingleton<MessageCtrl>.Instance.Show(1010, UIMessageType.none);
				}
				else if (err == 1017)
				{
					//跨服提示
					UISingleton<MessageCtrl>.Instance.Show(1017, UIMessageType.none);
				}
                return;
            }

            // With err zero, protokind 1008 and 1002 both decode the full buffer as one message
            // under msgId; bodies of any other kind are dropped.
            if (protokind == 1008)
            {
                decode(msgId, byBuff);
            }
            else if (protokind == 1002)
            {
                decode(msgId, byBuff);
            }

        }
		public void Connect()
		{
			// Connect, IsConnect, Close and Update do nothing, or return false, before Init has
			// created the connection.
			if (_netTcp != null)
			{
				_netTcp.Connect();
			}
		}

		public bool IsConnect()
		{
			if (_netTcp != null) 
			{
				return _netTcp.IsConnect();
			}

			return false;
		}

		public void Close()
		{
			if (_netTcp != null) 
			{
				_netTcp.Close();
			}
		}

		public void Update()
		{
			if (_netTcp != null) 
			{
				// callback runs last, so packs queued earlier in this call, including any decoded
				// during UpdateRecv, reach their handlers in the same Update.
				_netTcp.UpdateSend();
				_netTcp.UpdateRecv();
				callback();
			}
		}
    }
}
