/*
 * Talks to the finance service for the scratch-card promotion. Start registers OnCommand with a
 * FINANCE service client, and each request method serializes an optional payload and sends it
 * through SendCommand. Replies arrive in OnCommand, which filters them by type byte and passes
 * accepted ones to ProcessCommand. ProcessCommand decodes each reply and raises one public event,
 * dropping replies that fail to decode or report no cards. Requests made before Start or after
 * Stop are dropped silently, because SendCommand checks m_userClient.
 */
using System.IO;

using Ishtar;
using Bralefen.Common;
using Bralefen.Protocols;
using Bralefen.Types;
using Bralefen.User;
using Bralefen.User.Detail;
using Bralefen.Serialization;

namespace Bralefen.User.Finance
{
	//刮刮樂通訊模型
	public class ScratchCardModel
	{
		//新獎勵卡片事件
		public event NextCardDelegate OnReceiveNextScratchCard = delegate{};

        //以web方式領取獎勵
        public event NextCardDelegate OnDemandWebPrize = delegate { };

		//允許不手動抽卡的事件
		public event ClaimNextPermissionDelegate OnClaimNextPermission = delegate{};

		//允許自動抽卡的事件
		public event ClaimAllPermissionDelegate OnClaimAllPermission = delegate{};

		//特化刮刮樂權威模型
		//應於登入完成後調用
		//@param userClient	服務端権威
		public void Start(IUserClient userClient, UserClientKey key)
		{
			// The cast requires the concrete Detail.UserClient and throws InvalidCastException for
			// any other IUserClient. OnCommand is registered as the FINANCE handler here, so
			// replies can arrive as soon as this returns.
			m_userClient = (Detail.UserClient)userClient;
			m_userClientKey = key;
			m_serviceClient = m_userClient.CreateServiceClient(ServiceType.FINANCE, OnCommand);
		}

		//停止刮刮樂權威模型
		public void Stop()
		{
			// Clearing m_userClient turns SendCommand into a no-op. m_serviceClient is used
			// without a null check, so Stop needs an earlier Start.
			m_userClient = null;
			m_serviceClient.RemoveCommandHandler(OnCommand);
		}
		
		//詢問刮刮樂相關資訊
		//應於進入彈窗時一次性詢問，不需重複詢問
		public void QueryPromotionInfo()
		{
			//只要上發用戶之key即可
			MemoryStream stream = new MemoryStream();
			// The only payload is the key saved by Start.
			Serializer.JSerialize(stream, m_userClientKey);

			//發出請求
			Command command = new Command((byte)Protocols.FinanceServiceToUserCommandType.COMMON_PROMOTION_REQUEST, stream.ToArray());
			// This request uses the general finance command enum. Its answer,
			// COMMON_PROMOTION_REPLY, is the only reply OnCommand accepts from outside the
			// scratch-card range.
			this.SendCommand(command);
		}

		//請求下一張牌
		public void QueryNextCard()
		{
			//只要有通訊協議就行啦
			Command command = new Command((byte)Protocols.FinanceServiceToUserScratchCardCommand.QUEST_NEXT_CARD);
			this.SendCommand(command);
		}

		//領取下一張獎勵
		public void ClaimNextPrize(ScratchCardWebPrizeAgreement agreement)
		{
			MemoryStream stream = new MemoryStream();
			// The agreement is sent in its JSON form, just as AgreeWebPrize sends it; only the
			// command type differs.
			Serializer.JSerialize(stream, agreement);

			//發出請求
			Command command = new Command((byte)Protocols.FinanceServiceToUserScratchCardCommand.CLAIM_NEXT, stream.ToArray());
			this.SendCommand(command);
		}

		//領取全部獎勵
		public void ClaimAllPrize()
		{
			//只要有通訊協議就行啦
			Command command = new Command((byte)Protocols.FinanceServiceToUserScratchCardCommand.CLAIM_ALL);
			this.SendCommand(command);
		}

        //確認web獲得獎勵
        public void AgreeWebPrize(ScratchCardWebPrizeAgreement agreement)
        {
            MemoryStream stream = new MemoryStream();
            Serializer.JSerialize(stream, agreement);

            //發出請求
            Command command = new Command((byte)Protocols.FinanceServiceToUserScratchCardCommand.AGREE_WEB_PRIZE, stream.ToArray());
            this.SendCommand(command);
        }
		
		//發送指令
		private void SendCommand(Command cmd)
		{
			// With no user client, the command is dropped with no error and no callback.
			if (m_userClient != null)
			{
				m_userClient.SendPassCommandToService(ServiceType.FINANCE, cmd);
			}
		}

		//响应権威返回之讯息
		//@param command	権威返回的讯息
		public void OnCommand(Command cmd)
		{
			// Both command enums share the one type byte. Scratch-card replies are recognised by a
			// byte lying between QUEST_NEXT_CARD and DEMAND_WEB_PRIZE inclusive, and
			// COMMON_PROMOTION_REPLY is also let through. Every other finance command is ignored,
			// so a new scratch-card command is only handled if its value stays inside that range.
			var t = (Protocols.FinanceServiceToUserCommandType)cmd.type;
			if ((byte)t < (byte)Protocols.FinanceServiceToUserScratchCardCommand.QUEST_NEXT_CARD
				|| (byte)t > (byte)Protocols.FinanceServiceToUserScratchCardCommand.DEMAND_WEB_PRIZE)
			{
				if (t != Protocols.FinanceServiceToUserCommandType.COMMON_PROMOTION_REPLY)
				{
					return;
				}
			}
			this.ProcessCommand(cmd);
		}

		//处理権威返回之讯息，分捡各色资讯
		//@param command	権威返回的讯息
		private void ProcessCommand(Command cmd)
		{
			// The payload is wrapped once, and whichever branch runs reads it from the start.
			MemoryStream cmdStream = new MemoryStream(cmd.contentData);

			//用戶資訊回應
			if (cmd.type == (byte)Protocols.FinanceServiceToUserCommandType.COMMON_PROMOTION_REPLY)
			{
				//解構
				ScratchCardNextCard card = new ScratchCardNextCard();
				// A ref argument must match the parameter type exactly, so the card is passed
				// through a Jsonlizable variable.
				Jsonlizable jsonObj = card;
				Serializer.JDeserialize(cmdStream, ref jsonObj);

				//解構異常，理應不會發生
				if (Ishtar.Verifyer.TestEqual(card, new ScratchCardNextCard()))
				{
					// A result equal to a freshly built card is taken as a failed decode and
					// raises nothing; a reply that really holds only default values is dropped the
					// same way.
					return;
				}

				//若登入即有獎勵卡片
				this.OnReceiveNextScratchCard(card);
			}
			else
			{

				switch (cmd.type)
				{
					//獲得刮刮樂資訊
					case (byte)Protocols.FinanceServiceToUserScratchCardCommand.REPLY_NEXT_CARD:
						{
							//先收到JSON形態的字串
							string jsonStr = string.Empty;
							// This reply is a wide UTF-8 string holding JSON, whose info, prize
							// and email sections are read separately below.
							Serializer.Deserialize(cmdStream, ref jsonStr, StringType.WIDE_UTF8);
							JSONObject jsonRoot = new JSONObject(jsonStr);

							//解析刮刮樂基本資訊
							ScratchCardInfo info = new ScratchCardInfo();
							// Missing info ends handling, and a totalCards of 0 also raises
							// nothing. A firstVisit of exactly "UpdateInfo" reports only the
							// count, through OnUpdateScratchCardInfo. Any other value, the default
							// "NO" included, starts a card and needs the prize and email sections
							// too.
							if (!Jsonlization.SimpleDejsonlize<ScratchCardInfo>(jsonRoot, "info", ref info))
							{
								break;
							}

							//若剩餘張數為0
							if (info.totalCards == 0)
							{
								//不予通知
								break;
							}

							//接下來分流，若為點擊函式
							if ("UpdateInfo" == info.firstVisit)
							{
								//僅紀錄餘數
								this.OnUpdateScratchCardInfo(info.totalCards);
							}
							else //開始刮刮樂
							{
								//依據是否第一次訪問給予獎勵
								ScratchCardPrize prize = new ScratchCardPrize();
								// A missing or unreadable prize or email section ends handling
								// with no event.
								if (!Jsonlization.SimpleDejsonlize<ScratchCardPrize>(jsonRoot, "prize", ref prize))
								{
									break;
								}

								//信箱
								string email = "TEST";
								if (!Jsonlization.SimpleDejsonlize<string>(jsonRoot, "email", ref email))
								{
									break;
								}

								//發動事件
								ScratchCardNextCard nextCard = new ScratchCardNextCard();
								// A new card is built for the event. Only firstVisit, totalCards
								// and hintMessage from info, and code, amount and isRare from
								// prize, are copied into it.
								nextCard.info.firstVisit = info.firstVisit;
								nextCard.info.totalCards = info.totalCards;
								nextCard.info.hintMessage = info.hintMessage;

								nextCard.prize.code = prize.code;
								nextCard.prize.amount = prize.amount;
								nextCard.prize.isRare = prize.isRare;

								nextCard.email = email;
								this.OnReceiveNextScratchCard(nextCard);
							}
						} //case	
						break;
						
					//是否允許不手動抽卡
					case (byte)Protocols.FinanceServiceToUserScratchCardCommand.PERMIT_CLAIM_NEXT:
						{
							//解構
							ScratchCardClaimNextPermission permit = new ScratchCardClaimNextPermission();
							// Same ref-typed pass-through as for the promotion reply.
							Jsonlizable jsonObj = permit;
							Serializer.JDeserialize(cmdStream, ref jsonObj);

							//解構異常，理應不會發生
							if (Ishtar.Verifyer.TestEqual(permit, new ScratchCardClaimNextPermission()))
							{
								// A permission with result 0 and default info equals a new
								// instance, so it is treated as a failed decode and dropped.
								break;
							}

							//許可與否，會發送到UI視窗
							this.OnClaimNextPermission(permit);
						} //case
						break;
						
					//允許自動抽卡
					case (byte)Protocols.FinanceServiceToUserScratchCardCommand.PERMIT_CLAIM_ALL:
						{
							//解構
							ScratchCardClaimAllPermission permit = new ScratchCardClaimAllPermission();
							Jsonlizable jsonObj = permit;
							Serializer.JDeserialize(cmdStream, ref jsonObj);

							//解構異常，理應不會發生
							if (Ishtar.Verifyer.TestEqual(permit, new ScratchCardClaimAllPermission()))
							{
								// A reply equal to a new ScratchCardClaimAllPermission raises
								// nothing.
								break;
							}

							//許可與否，會發送到UI視窗
							this.OnClaimAllPermission(permit);
						} //case
						break;

                    //web獲得新獎勵卡片
                    case (byte)Protocols.FinanceServiceToUserScratchCardCommand.DEMAND_WEB_PRIZE:
                        {
                            //先收到JSON形態的字串
                            string jsonStr = string.Empty;
                            // Parsed exactly as REPLY_NEXT_CARD, including the count-only
                            // "UpdateInfo" path. The only difference is that a started card goes
                            // to OnDemandWebPrize, so the two copies of this logic need matching
                            // changes.
                            Serializer.Deserialize(cmdStream, ref jsonStr, StringType.WIDE_UTF8);
                            JSONObject jsonRoot = new JSONObject(jsonStr);

                            //解析刮刮樂基本資訊
                            ScratchCardInfo info = new ScratchCardInfo();
                            if (!Jsonlization.SimpleDejsonlize<ScratchCardInfo>(jsonRoot, "info", ref info))
                            {
                                break;
                            }

                            //若剩餘張數為0
                            if (info.totalCards == 0)
                            {
                                //不予通知
                                break;
                            }

                            //接下來分流，若為點擊函式
                            if ("UpdateInfo" == info.firstVisit)
                            {
                                //僅紀錄餘數
                                this.OnUpdateScratchCardInfo(info.totalCards);
                            }
                            else //開始刮刮樂
                            {
                                //依據是否第一次訪問給予獎勵
                                ScratchCardPrize prize = new ScratchCardPrize();
                                if (!Jsonlization.SimpleDejsonlize<ScratchCardPrize>(jsonRoot, "prize", ref prize))
                                {
                                    break;
                                }

                                //信箱
                                string email = "TEST";
                                if (!Jsonlization.SimpleDejsonlize<string>(jsonRoot, "email", ref email))
                                {
                                    break;
                                }

                                //發動事件
                                ScratchCardNextCard nextCard = new ScratchCardNextCard();
                                nextCard.info.firstVisit = info.firstVisit;
                                nextCard.info.totalCards = info.totalCards;
                                nextCard.info.hintMessage = info.hintMessage;

                                nextCard.prize.code = prize.code;
                                nextCard.prize.amount = prize.amount;
                                nextCard.prize.isRare = prize.isRare;

                                nextCard.email = email;
                                this.OnDemandWebPrize(nextCard);
                            }
                        } //case	
                        break;

					default:
						// Scratch-card bytes that pass OnCommand's range check but have no case
						// here are only logged.
						Tracer.WriteWarn("Unknow ScratchCardCommand:" + cmd.type);
						break;
				} //switch
			}
		}

		//委派與事件
		public delegate void NextCardDelegate(ScratchCardNextCard card);
		public delegate void ClaimNextPermissionDelegate(ScratchCardClaimNextPermission permit);
		public delegate void ClaimAllPermissionDelegate(ScratchCardClaimAllPermission permit);
        /// <summary>
        /// Signature of OnUpdateScratchCardInfo, which receives the remaining card count.
        /// </summary>
        public delegate void CardAmountDelegate(uint cardAmount);

		//若無登入勿使用此組副程式
		private IServiceClientForUser m_serviceClient;
		/// <summary>
		/// All three fields are set only by Start, and Stop clears m_userClient alone.
		/// </summary>
		private UserClient m_userClient;
		private UserClientKey m_userClientKey;

        //在誰登入時詢問卡片餘數
        public event CardAmountDelegate OnUpdateScratchCardInfo = delegate { };
	}
}
