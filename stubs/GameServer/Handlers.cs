// Part of the game server stand-in (see Program.cs): the handlers of the client's requests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	/// <summary>
	/// The request handlers: each reads its rq_ class and answers with the rs_ classes the client
	/// waits for, built from the request and the account's state.
	/// </summary>
	public sealed partial class Session
	{
		private Account account;
		private readonly uint[] key = new uint[4];
		private int channel;
		private List<int> version = new List<int>();
		private bool searching;
		private Session opponent;

		private void Register()
		{
			// ---- login ----
			On<rq_handshake>(rq =>
			{
				key[0] = (uint)world.Random.Next(1, 65536);
				key[1] = (uint)world.Random.Next(1, 65536);
				Send(new rs_handshake { key = new List<ushort> { (ushort)key[0], (ushort)key[1] } });
			});
			On<rq_regist_account2>(rq => Regist(rq.country));
			On<rq_regist_account>(rq => Regist(rq.country));
			On<rq_uid_login>(rq =>
			{
				List<sbyte> publicId = Crypt(rq.publicId, false), privateId = Crypt(rq.privateId, false);
				version = new List<int> { rq.clientMajorVer, rq.clientMinorVer, rq.clientBuildVer, rq.clientRevision };
				Login(world.Accounts.Find(a => a.PublicId != null && a.PublicId.SequenceEqual(publicId) && a.PrivateId.SequenceEqual(privateId)), 12);
			});
			On<rq_login>(rq =>
			{
				Account found = world.Accounts.Find(a => a.Login == rq.account);
				Login(found != null && found.Password != rq.pw ? null : found, found == null ? 2 : 3);
			});
			On<rq_account_create>(rq =>
			{
				bool taken = string.IsNullOrEmpty(rq.account) || world.Accounts.Exists(a => a.Login == rq.account);
				if (!taken)
				{
					Account a = world.Create();
					a.Login = rq.account;
					a.Password = rq.pw;
					a.Country = rq.country ?? string.Empty;
				}
				Send(new rs_account_create { result = taken ? 2 : 1 });
			});
			On<rq_start_install>(rq => Send(new rs_start_install { trackId = world.Install() }));
			On<rq_update_install_progress>(rq => { });
			On<rq_device_info>(rq => { if (account != null) account.Country = rq.country ?? account.Country; });
			On<rq_inappcode>(rq => Send(new rs_inappcode { inappcode = string.Empty }));
			On<rq_alive>(rq => Send(new rs_alive()));
			On<rq_enter_background>(rq => { });
			On<rq_enter_foreground>(rq => { });
			On<rq_memory_hack>(rq => Console.WriteLine("memory hack reported by " + (account == null ? "?" : account.Nickname) + ": " + rq.hackidx));
			On<rq_log_tutorial_step>(rq =>
			{
				if (account == null || rq.token != account.Token)
					return;
				account.TutorialStep = Math.Max(account.TutorialStep, rq.step);
				// The client numbers the tutorial's entries from 1 and tells nothing after the last one begins: that ends
				// it, as login reads it (event bit 1) and the spot data (its battle spots cleared for the hero who played).
				List<BS_TUTORIAL_DATA> entries = Rules.Rows<BS_TUTORIAL_DATA>();
				Character ch = account.Char;
				if (entries.Count == 0 || rq.step < entries.Count || ch == null)
					return;
				account.EventMask |= 2;
				foreach (int spot in entries.Select(e => e.spotIndex))
					if (spot != 0 && !account.Cleared(ch, spot))
						SendCreated(account.Add(5, spot, 1, 0, ch.Id));
			});
			On<rq_version>(rq => Send(new rs_version
			{
				clientMajorVer = version.Take(1).ToList(), clientMinorVer = version.Skip(1).Take(1).ToList(),
				clientBuildVer = version.Skip(2).Take(1).ToList(), clientRevision = version.Skip(3).Take(1).ToList()
			}));
			On<rq_check_nickname>(rq => Send(new rs_check_nickname { result = NicknameResult(rq.nickName) }));
			On<rq_create_nickname>(rq =>
			{
				int result = NicknameResult(rq.nickName);
				if (result == 1)
					account.Nickname = rq.nickName;
				Send(new rs_create_nickname { result = result, nickName = account.Nickname });
			});
			On<rq_set_user_country>(rq =>
			{
				account.Country = rq.country ?? string.Empty;
				Send(new rs_set_user_country { result = 1, country = account.Country });
			});
			On<rq_set_event>(rq =>
			{
				// Event 0, the store review, is rewarded once by mail.
				if (rq.eventId == 0 && (account.EventMask & 1) == 0)
					Mail(account, null, new Grant { Post = 3, View = Rules.View(70003), Index = 70003, Amount = Rules.ReviewDia });
				account.EventMask |= 1 << rq.eventId;
				Send(new rs_set_event { result = 1, eventMask = account.EventMask });
			});

			// ---- characters and views ----
			On<rq_view_load>(rq =>
			{
				List<Item> items = account.Items.Where(i => i.View == rq.view && (rq.view != 2 && rq.view != 5 || i.CharId == rq.charID)).ToList();
				int at = 0;
				do
				{
					List<Item> page = items.Skip(at).Take(500).ToList();
					Send(new rs_view_load
					{
						view = rq.view, charID = rq.charID, itemID = page.Select(i => i.Id).ToList(), itemIndex = page.Select(i => i.Index).ToList(),
						itemEquipSlot = page.Select(i => i.Slot).ToList(), itemAmount = page.Select(i => i.Amount).ToList(),
						elementType = page.Select(i => i.Element).ToList(), itemLevel = page.Select(i => i.Level).ToList(),
						itemExp = page.Select(i => i.Exp).ToList(), itemCreateTime = page.Select(i => i.Created).ToList()
					});
					at += 500;
				}
				while (at < items.Count);
				Send(new rs_view_load_end { view = rq.view });
			});
			On<rq_char_load>(rq =>
			{
				List<Character> cs = account.Characters;
				Send(new rs_char_load
				{
					charID = cs.Select(c => c.Id).ToList(), level = cs.Select(c => c.Level).ToList(), skillPoint = cs.Select(c => c.SkillPoint).ToList(),
					energy = cs.Select(c => c.Energy).ToList(), exp = cs.Select(c => c.Exp).ToList(), classType = cs.Select(c => c.ClassType).ToList(),
					gender = cs.Select(c => c.Gender).ToList(), addStatAtk = cs.Select(c => c.AddAtk).ToList(), addStatDef = cs.Select(c => c.AddDef).ToList(),
					addStatHp = cs.Select(c => c.AddHp).ToList(), addStatMp = cs.Select(c => c.AddMp).ToList()
				});
			});
			On<rq_char_create>(rq =>
			{
				if (account.Characters.Count >= account.MaxChar)
				{
					Error(ERROR_CMD.ERROR_CHAR_LACK_SLOT);
					return;
				}
				if (account.Characters.Exists(c => c.ClassType == rq.classType))
				{
					Error(ERROR_CMD.ERROR_CHAR_CLASSTYPE_CREATE_FAIL);
					return;
				}
				Character ch = new Character { Id = ++Account.NextId, ClassType = (sbyte)rq.classType, Gender = rq.gender, Slot = account.Characters.Count + 1 };
				ch.Energy = Rules.MaxEnergy(1);
				ch.SkillPoint = Rules.SkillPoint(1);
				account.Characters.Add(ch);
				List<Item> given = new List<Item>();
				foreach (Grant g in Rules.Starter(rq.classType, rq.gender))
				{
					Item item = account.Add(g.View, g.Index, 1, g.Element, g.View == 2 || g.View == 1 && g.Slot > 0 ? ch.Id : 0);
					item.Slot = g.Slot;
					given.Add(item);
				}
				Send(new rs_char_create
				{
					result = 1, charID = ch.Id, level = ch.Level, exp = ch.Exp, classType = ch.ClassType, slot = ch.Slot, gender = ch.Gender,
					skillPoint = ch.SkillPoint, energy = ch.Energy, view = given.Select(i => i.View).ToList(), itemID = given.Select(i => i.Id).ToList(),
					itemIndex = given.Select(i => i.Index).ToList(), itemEquipSlot = given.Select(i => i.Slot).ToList(), itemLevel = given.Select(i => i.Level).ToList(),
					itemExp = given.Select(i => i.Exp).ToList(), itemAmount = given.Select(i => i.Amount).ToList(),
					elementType = given.Select(i => i.Element).ToList(), itemCreateTime = given.Select(i => i.Created).ToList()
				});
			});
			On<rq_char_update>(rq => PushChar(account.Characters.Find(c => c.Id == rq.charID)));
			On<rq_user_update>(rq => PushUser());
			On<rq_stat_load>(rq => Send(new rs_stat_load { formal = Rules.Formals() }));
			On<rq_formal_load>(rq => Send(new rs_formal_load()));
			On<rq_char_select>(rq =>
			{
				bool found = account.Characters.Exists(c => c.Id == rq.charID);
				if (found)
					account.Selected = rq.charID;
				Send(new rs_char_select { result = found ? 1 : 0, charID = rq.charID });
			});
			On<rq_open_char_slot>(rq => Send(OpenSlots()));
			On<rq_skill_clear>(rq =>
			{
				Character ch = account.Characters.Find(c => c.Id == rq.charID);
				if (ch == null)
				{
					Error(ERROR_CMD.ERROR_CHAR_NOT_EXIST);
					return;
				}
				List<Item> skills = account.Items.FindAll(i => i.View == 2 && i.CharId == ch.Id);
				ch.SkillPoint += skills.Sum(i => i.Level);
				account.Items.RemoveAll(skills.Contains);
				Send(new rs_skill_clear { result = 1, skillPoint = ch.SkillPoint });
			});

			// ---- items ----
			On<rq_equip_update>(rq =>
			{
				Item equip = account.Find(rq.view, rq.equipItemID), close = account.Find(rq.view, rq.closeItemID);
				bool ok = equip != null || rq.equipItemID == 0;
				if (ok)
				{
					if (close != null)
						close.Slot = 0;
					if (equip != null)
					{
						foreach (Item other in account.Items.Where(i => i.View == rq.view && i.Slot == rq.equipSlot && SameOwner(i, rq.view, rq.charID)))
							other.Slot = 0;
						equip.Slot = rq.equipSlot;
						equip.CharId = rq.view == 3 ? 0 : rq.charID;
					}
				}
				Send(new rs_equip_update { result = ok ? 1 : 0, view = rq.view, equipItemID = rq.equipItemID, equipSlot = rq.equipSlot, closeItemID = rq.closeItemID });
			});
			On<rq_equip_exchange_update>(rq =>
			{
				// The two swap places: each takes the other's slot, and the reply names each with its new one.
				Item first = account.Find(rq.view, rq.firstEquipItemID), second = account.Find(rq.view, rq.secondEquipItemID);
				bool ok = first != null && second != null;
				if (ok)
				{
					first.Slot = rq.secondEquipSlot;
					second.Slot = rq.firstEquipSlot;
				}
				Send(new rs_equip_exchange_update
				{
					result = ok ? 1 : 0, view = rq.view, firstEquipItemID = rq.firstEquipItemID, firstEquipSlot = ok ? first.Slot : rq.firstEquipSlot,
					secondEquipItemID = rq.secondEquipItemID, secondEquipSlot = ok ? second.Slot : rq.secondEquipSlot
				});
			});
			On<rq_item_create>(rq =>
			{
				Character ch = account.Characters.Find(c => c.Id == rq.charID) ?? account.Char;
				if (rq.view == 2)
				{
					if (ch == null || ch.SkillPoint < 1)
					{
						Error(ERROR_CMD.ERROR_SKILLPOINT_NOT_ENOUGH);
						return;
					}
					ch.SkillPoint--;
					PushChar(ch);
				}
				SendCreated(account.Add(rq.view, rq.itemIndex, 1, 0, rq.view == 2 ? ch.Id : 0));
			});
			On<rq_item_sell>(rq =>
			{
				Send(Sell(rq.view, rq.sellItemID, (int)rq.sellItemAmount));
				PushUser();
			});
			On<rq_item_list_sell>(rq =>
			{
				List<rs_item_sell> sold = rq.sellItemID.Select((id, i) => Sell(rq.view, id, i < rq.sellItemAmount.Count ? rq.sellItemAmount[i] : 1)).ToList();
				Send(new rs_item_list_sell
				{
					view = rq.view, result = sold.Select(s => s.result == 1 ? 0 : 1).ToList(), sellItemID = rq.sellItemID,
					curSellItemAmount = sold.Select(s => s.curSellItemAmount).ToList(), curGold = account.Gold
				});
				PushUser();
			});
			On<rq_item_upgrade>(rq => Upgrade(rq));
			On<rq_item_use>(rq =>
			{
				Item item = account.Find(rq.view, rq.itemID);
				Character ch = account.Characters.Find(c => c.Id == rq.charID) ?? account.Char;
				if (item == null || ch == null)
				{
					Error(ERROR_CMD.ERROR_ITEM_NOT_EXIST);
					return;
				}
				Rules.Use(account, ch, item);
				Take(account, item, 1);
				Send(new rs_item_use
				{
					charID = ch.Id, view = rq.view, itemID = item.Id, itemIndex = item.Index, itemAmount = item.Amount, dia = account.Dia, gold = account.Gold,
					ruby = account.Ruby, energy = ch.Energy, friendPoint = account.FriendPoint
				});
			});
			On<rq_combine_item>(rq =>
			{
				Item first = account.Find(3, rq.destItemID1), second = account.Find(3, rq.destItemID2);
				int index = first == null || second == null ? 0 : Rules.Combine(first, second, world.Random);
				if (index == 0)
				{
					Send(new rs_combine_item { result = 0, view = rq.view });
					return;
				}
				foreach (Item used in new[] { first, second })
				{
					account.Items.Remove(used);
					used.Amount = 0;
					SendCreated(used, true);
				}
				Item made = account.Add(3, index, 1, first.Element, 0);
				SendCreated(made);
				Send(new rs_combine_item
				{
					result = 1, view = 3, itemID = made.Id, itemIndex = made.Index, itemAmount = made.Amount, itemLevel = made.Level, itemExp = made.Exp,
					itemElementType = made.Element, itemCreateTime = made.Created
				});
			});
			On<rq_collection_list>(rq =>
			{
				List<Item> owned = account.Items.Where(i => i.View == rq.viewType).GroupBy(i => new { i.Index, i.Element }).Select(g => g.OrderByDescending(i => i.Level).First()).ToList();
				Send(new rs_collection_list
				{
					viewType = rq.viewType, pageIndex = 0, itemIndex = owned.Select(i => i.Index).ToList(), elementType = owned.Select(i => i.Element).ToList(),
					level = owned.Select(i => i.Level).ToList(), exp = owned.Select(i => i.Exp).ToList(), destroyType = owned.Select(i => (sbyte)0).ToList(),
					maxLv = owned.Select(i => i.Level).ToList()
				});
				Send(new rs_collection_list_end { viewType = rq.viewType });
			});
			On<rq_update_timer>(rq => Send(Timer(rq.type)));

			// ---- shop ----
			On<rq_purchase_item>(rq => Purchase(rq));
			// The old shop's goods table is not among the game's tables: nothing is delivered or charged.
			On<rq_shop_item_buy>(rq => Send(new rs_shop_item_buy
			{
				dia = account.Dia, gold = account.Gold, ruby = account.Ruby, friendPoint = account.FriendPoint, shopIndex = rq.shopIndex, buyItemList = new List<int>()
			}));
			On<rq_item_sale_data>(rq => Send(new rs_item_sale_data
			{
				index = new List<int>(), beginDate = new List<long>(), endDate = new List<long>(), salePrice0 = new List<int>(), displaySaleRate = new List<int>(), salePrice1 = new List<int>()
			}));
			On<rq_buff_list>(rq =>
			{
				account.Buffs.RemoveAll(b => b.End <= World.Now);
				Send(new rs_buff_list
				{
					buffSerial = account.Buffs.Select(b => b.Serial).ToList(), index = account.Buffs.Select(b => b.Index).ToList(),
					rate = account.Buffs.Select(b => b.Rate).ToList(), remainTime = account.Buffs.Select(b => b.End - World.Now).ToList()
				});
			});
			On<rq_confirm_inapp_google>(rq =>
			{
				// No store can vouch for a receipt here, so every receipt is refused as an invalid transaction.
				Send(new rs_confirm_inapp_result { result = 1, gemcount = 0, itemcode = rq.marketpid, marketpid = rq.marketpid });
			});
			On<rq_close_transaction>(rq => account.Transactions.Remove(rq.tranid));

			// ---- battle ----
			On<rq_spot_join>(rq =>
			{
				Character ch = account.Char;
				if (ch != null && !Rules.SpotOpen(rq.spotIndex, spot => account.Cleared(ch, spot)))
				{
					Error(ERROR_CMD.ERROR_SPOT_NOT_JOIN);
					return;
				}
				int energy = Rules.SpotEnergy(rq.spotIndex);
				if (ch == null || ch.Energy < energy)
				{
					Error(ERROR_CMD.ERROR_ENERGY_NOT_ENOUGH);
					return;
				}
				ch.Energy -= energy;
				PushChar(ch);
				account.Spot = rq.spotIndex;
				account.Helper = rq.helpUserSerial;
				account.Battle.Clear();
				for (int i = Rules.Waves(rq.spotIndex, world.Random); i > 0; i--)
					account.Battle.Add(world.BattleId());
				account.Waves = account.Battle.Count;
				if (rq.helpUserSerial > 0)
					account.HelperTime[rq.helpUserSerial] = World.Now + Rules.HelperCoolTime;
				Send(new rs_spot_join
				{
					spotIndex = rq.spotIndex, helperUserSerial = rq.helpUserSerial, remainHelpTime = Rules.HelperCoolTime, battleID = new List<int>(account.Battle), vecBuffRate = BuffRates()
				});
			});
			On<rq_spot_rejoin>(rq =>
			{
				bool rejoin = account.Battle.Count > 0 || account.Spot != 0;
				Send(new rs_spot_rejoin
				{
					result = rejoin ? (int)rs_spot_rejoin_ResultTypes.enSpotRejoinResultTypes_Success : 0,
					charSerial = account.Selected, spotIndex = account.Spot, helpUserSerial = account.Helper, battleID = new List<int>(account.Battle),
					stageCount = (byte)account.Waves, vecBuffRate = BuffRates()
				});
				// The battle's hero is selected again: the client reloads it as on a character select.
				if (rejoin)
					Send(new rs_char_select { result = 1, charID = account.Selected });
			});
			On<rq_monster_kill>(rq => MonsterKill(rq));
			// The battle stays open: a bought revive goes on with it, leaving sends the spot result.
			On<rq_spot_dead>(rq => Send(new rs_spot_dead()));
			On<rq_spot_result>(rq => SpotResult(rq));
			On<rq_tower_join>(rq =>
			{
				int spot = Rules.TowerSpot(rq.towerIndex);
				account.Tower = rq.towerIndex;
				account.TowerEnter--;
				account.Spot = spot;
				account.Battle.Clear();
				account.Battle.Add(world.BattleId());
				Send(new rs_tower_join { towerIndex = rq.towerIndex, spotIndex = spot, battleID = account.Battle[0], vecBuffRate = BuffRates() });
				Send(Timer(5));
			});
			On<rq_tower_result>(rq =>
			{
				List<Grant> rewards = new List<Grant>();
				if (rq.endType == (sbyte)BattleData.BattleTowerClear.ClearFloor)
				{
					bool again = account.Items.Exists(i => i.View == 8 && i.Index == account.Tower);
					if (!again)
						SendCreated(account.Add(8, account.Tower, 1, 0, 0));
					rewards = Rules.TowerRewards(account.Tower, again);
					foreach (Grant g in rewards)
						Mail(account, null, g);
				}
				account.Battle.Clear();
				account.Spot = 0;
				Send(new rs_tower_result { endtype = rq.endType, rewardItemPostIndex = rewards.Select(g => g.Post).ToList(), rewardItemCount = rewards.Select(g => g.Amount).ToList() });
			});
			On<rq_piece_have_char_search>(rq =>
			{
				var found = world.Accounts.Where(a => a != account && a.Items.Exists(i => i.View == 4 && i.Index == rq.pieceIndex && i.Amount > 0))
					.SelectMany(a => a.Characters.Select(c => new { a, c })).ToList();
				Send(new rs_piece_have_char_search
				{
					charID = found.Select(x => x.c.Id).ToList(), charName = found.Select(x => x.a.Nickname).ToList(), charClass = found.Select(x => (int)x.c.ClassType).ToList(),
					charLevel = found.Select(x => x.c.Level).ToList(), petIndex = found.Select(x => x.a.Leader.Index).ToList(),
					petElementType = found.Select(x => x.a.Leader.Element).ToList(), petLevel = found.Select(x => x.a.Leader.Level).ToList()
				});
				account.HuntPiece = rq.pieceIndex;
			});
			On<rq_pvp_spot_join>(rq =>
			{
				Account enemy = world.Accounts.Find(a => a != account && a.Characters.Exists(c => c.Id == rq.enemyCharID));
				if (enemy == null)
					Error(ERROR_CMD.ERROR_CHAR_NOT_EXIST);
				else if (rq.battleType == 2 && account.HuntReady > World.Now)
					Error(ERROR_CMD.ERROR_PVP_NEED_WAITING);
				else
					StartPvp(enemy, enemy.Characters.Find(c => c.Id == rq.enemyCharID), rq.battleType);
			});
			On<rq_pvp_result>(rq =>
			{
				// Hunting (battle type 2) wins a piece of the hunted card from its owner; a ranking fight's win turns the loss counted at its start.
				// The result is odd for a win: 1 + (battle type - 2) * 2 (BattlePacketManager.SendPvpResult).
				bool win = rq.result % 2 == 1;
				rs_combine_piece reply = new rs_combine_piece { usePieceItemID = new List<int>(), usePieceItemAmount = new List<int>() };
				Account enemy = world.Find(account.PvpEnemy);
				bool current = rq.battleID == account.PvpBattle && enemy != null;
				Item stolen = current && account.PvpType == 2 ? enemy.Items.Find(i => i.View == 4 && i.Index == account.HuntPiece && i.Amount > 0) : null;
				if (win && stolen != null)
				{
					Take(enemy, stolen, 1);
					Item piece = account.Add(4, stolen.Index, 1, stolen.Element, 0);
					SendCreated(piece);
					reply.getPieceItemID = piece.Id;
					// A piece that completes its group combines the group into its soul card.
					List<BS_PET_CARD_PIECE> group = Rules.PieceGroup(piece.Index);
					List<Item> set = group.Select(p => account.Items.Find(i => i.View == 4 && i.Index == p.index && i.Amount > 0)).ToList();
					if (!set.Contains(null))
					{
						foreach (Item used in set)
						{
							Take(account, used, 1);
							reply.usePieceItemID.Add(used.Id);
							reply.usePieceItemAmount.Add(used.Amount);
						}
						Item card = account.Add(3, group[0].petCardIndex, 1, world.Random.Next(1, 5), 0);
						SendCreated(card);
						reply.combinePetItemID = card.Id;
					}
				}
				if (current && account.PvpType == 2)
				{
					account.HuntReady = World.Now + Rules.HuntCoolTime;
					Send(Timer(1));
				}
				if (current && account.PvpType == 3 && win)
					RankResult(enemy, true, turnsLoss: true);
				// Only a hunt is answered (with its piece); a ranking or revenge fight plays out its own ending.
				if (account.PvpType == 2)
					Send(reply);
				account.PvpBattle = 0;
			});
			On<rq_pvp_battle_search>(rq =>
			{
				// With nobody waiting the answer is 1 (no partner yet) and this player waits for the next searcher.
				Session other = world.Sessions.Find(s => s != this && s.searching);
				searching = other == null;
				Send(new rs_pvp_battle_search { result = (byte)(other == null ? 1 : 0) });
				if (other != null)
				{
					other.searching = false;
					int match = world.BattleId();
					other.Send(new rs_pvp_battle_matched { matchid = match, slot = 0, charoders = new List<byte> { 0, 1, 2 } });
					Send(new rs_pvp_battle_matched { matchid = match, slot = 1, charoders = new List<byte> { 0, 1, 2 } });
					other.opponent = this;
					opponent = other;
				}
			});
			On<rq_pvp_spot_cmd>(rq =>
			{
				rs_pvp_spot_cmd cmd = new rs_pvp_spot_cmd
				{
					matchid = rq.matchid, cmd = rq.cmd, turncount = rq.turncount, currentcharindex = rq.currentcharindex, targetcharindex = rq.targetcharindex,
					flags = rq.flags, criticalRatio = rq.criticalRatio, itemindex = rq.itemindex
				};
				Send(cmd);
				if (opponent != null)
					opponent.Send(cmd);
			});

			// ---- ranking ----
			On<rq_rb_mystatus>(rq =>
			{
				List<Account> ranked = Ranked();
				Send(new rs_rb_mystatus
				{
					roundid = World.Round, snapshotid = World.Round, rank = ranked.IndexOf(account) + 1, totalcount = ranked.Count,
					playcount = (short)account.RankPlay, wincount = (short)account.RankWin
				});
			});
			On<rq_rb_ranklist>(rq => SendRanks(0, Ranked().Skip(rq.start).Take(Math.Max((int)rq.count, 0)).ToList(), rq.start));
			On<rq_rb_friend_ranks>(rq => SendRanks(1, Ranked().Where(a => a == account || rq.users.Contains(a.Serial) || Friend(a)).ToList(), 0));
			On<rq_rb_revenge_list>(rq => SendRanks(2, account.Revenge.Select(world.Find).Where(a => a != null).ToList(), 0));
			On<rq_rb_startmatch>(rq =>
			{
				// 0 matched (the opponent follows as rs_pvp_spot_join), 1 no opponent, 2 no challenge left.
				List<Account> ranked = Ranked();
				Account opp = ranked.Where(a => a != account && a.Char != null).OrderBy(a => Math.Abs(a.RankPoint - account.RankPoint)).FirstOrDefault();
				byte result = (byte)(account.RankChallenges < 1 ? 2 : opp == null ? 1 : 0);
				Send(new rs_rb_startmatch { result = result, oppUserSerial = opp == null ? 0 : opp.Serial, rank = opp == null ? 0 : ranked.IndexOf(opp) + 1 });
				if (result == 0)
				{
					account.RankChallenges--;
					RankResult(opp, false);
					Send(Timer(4));
					StartPvp(opp, opp.Char, 3);
				}
			});
			On<rq_rb_revenge_result>(rq =>
			{
				Account opp = world.Find(account.PvpEnemy);
				RankResult(opp, rq.iswin == 1);
				account.Revenge.Remove(account.PvpEnemy);
				Send(new rs_rb_revenge_result { result = 1, revengeid = rq.revengeid });
			});
			On<rq_send_teasemsg>(rq =>
			{
				Account to = world.Find(rq.receiver);
				if (to != null)
					Mail(to, account, Rules.MessagePost(), rq.message);
				Send(new rs_send_teasemsg { result = (sbyte)(to != null ? 1 : 0) });
			});
			On<rq_rb_weekresult>(rq =>
			{
				List<Account> ranked = Ranked();
				int rank = ranked.IndexOf(account) + 1;
				// The round's standing until its reward is taken (round 0: nothing to take); the rate in tenths of a percent.
				Send(new rs_rb_weekresult
				{
					roundid = account.RankRound == World.Round ? 0 : World.Round, playcount = account.RankPlay, wincount = account.RankWin, rank = rank,
					rankrate = ranked.Count == 0 ? 0 : rank * 1000 / ranked.Count
				});
			});
			On<rq_rb_confirm_weekresult>(rq =>
			{
				List<Account> ranked = Ranked();
				int rank = ranked.IndexOf(account) + 1;
				List<Grant> rewards = rq.roundid == World.Round && account.RankRound != World.Round ? Rules.RankRewards(rank, rank * 1000 / Math.Max(1, ranked.Count), account.RankPlay) : new List<Grant>();
				account.RankRound = rq.roundid;
				foreach (Grant g in rewards)
					Mail(account, null, g);
				Send(new rs_rb_confirm_weekresult { result = 1, roundid = rq.roundid, rewards = rewards.Select(g => g.Post).ToList() });
			});
			On<rq_pvp_userinfo>(rq =>
			{
				Account owner = world.Accounts.Find(a => a.Characters.Exists(c => c.Id == rq.charSerial));
				rs_pvp_spot_join gear = owner == null ? PvpJoin(account, null, 0) : PvpJoin(owner, owner.Characters.Find(c => c.Id == rq.charSerial), 0);
				Send(new rs_pvp_userinfo
				{
					charSerial = rq.charSerial, charNickname = gear.charNickname, charLevel = gear.charLevel, charClass = gear.charClass, charGender = gear.charGender,
					addAtk = gear.addAtk, addDef = gear.addDef, addHp = gear.addHp, addMp = gear.addMp, equipIndex = gear.equipIndex, equipLevel = gear.equipLevel,
					equipElementType = gear.equipElementType, skillIndex = gear.skillIndex, skillLevel = gear.skillLevel, skillEquipSlot = gear.skillEquipSlot,
					petIndex = gear.petIndex, petLevel = gear.petLevel, petElementType = gear.petElementType
				});
			});

			// ---- social ----
			On<rq_dashboard_info>(rq =>
			{
				// The lobby and world map ask for this only outside the tutorial, so the tutorial is over.
				account.EventMask |= 2;
				Send(new rs_dashboard_info { waitingFriendCount = account.Friends.Count(f => f.Value == (int)FriendData.Relations.Request), mailCount = account.Posts.Count });
			});
			On<rq_friend_list>(rq =>
			{
				List<Account> list = account.Friends.Keys.Select(world.Find).Where(a => a != null).ToList();
				Send(new rs_friend_list
				{
					pageIndex = 0, userSerial = list.Select(a => a.Serial).ToList(), nickName = list.Select(a => a.Nickname).ToList(),
					lastLoginTime = list.Select(a => World.Now - a.LastLogin).ToList(), friendType = list.Select(a => 0).ToList(),
					waiting = list.Select(a => account.Friends[a.Serial]).ToList(), leaderMonsterIndex = list.Select(a => a.Leader.Index).ToList(),
					leaderMonsterElement = list.Select(a => a.Leader.Element).ToList(), leaderMonsterLevel = list.Select(a => a.Leader.Level).ToList(),
					lastPresentTime = list.Select(a => account.PresentTime.TryGetValue(a.Serial, out long t) ? t : 0).ToList()
				});
				Send(new rs_friend_list_end { maxfriendcount = Rules.MaxFriends });
			});
			On<rq_accept_friend>(rq =>
			{
				Account other = world.Find(rq.userSerial);
				bool waiting = other != null && account.Friends.TryGetValue(rq.userSerial, out int relation) && relation == (int)FriendData.Relations.Request;
				if (waiting && rq.accept == (int)FRIEND_RESPONSE.ACCEPT)
				{
					account.Friends[other.Serial] = (int)FriendData.Relations.Accept;
					other.Friends[account.Serial] = (int)FriendData.Relations.Accept;
				}
				else if (waiting)
					account.Friends.Remove(other.Serial);
				Send(new rs_accept_friend { result = waiting ? 1 : 0, userSerial = rq.userSerial, accept = rq.accept });
			});
			On<rq_invite_friend_serial>(rq => { if (Invite(world.Find(rq.userSerial))) Send(new rs_invite_friend_serial { userSerial = rq.userSerial }); });
			On<rq_invite_friend_nickname>(rq => { if (Invite(world.FindByName(rq.nickName))) Send(new rs_invite_friend_nickname { nickName = rq.nickName }); });
			On<rq_remove_friend>(rq =>
			{
				account.Friends.Remove(rq.userSerial);
				Account other = world.Find(rq.userSerial);
				if (other != null)
					other.Friends.Remove(account.Serial);
				Send(new rs_remove_friend { userSerial = rq.userSerial });
			});
			On<rq_recommended_friend_list>(rq =>
			{
				List<Account> list = world.Accounts.Where(a => a != account && a.Nickname.Length > 0 && !account.Friends.ContainsKey(a.Serial)).Take(10).ToList();
				Send(new rs_recommended_friend_list
				{
					userSerial = list.Select(a => a.Serial).ToList(), nickName = list.Select(a => a.Nickname).ToList(), lastLoginTime = list.Select(a => World.Now - a.LastLogin).ToList(),
					leaderMonsterIndex = list.Select(a => a.Leader.Index).ToList(), leaderMonsterElement = list.Select(a => a.Leader.Element).ToList(),
					leaderMonsterLevel = list.Select(a => a.Leader.Level).ToList()
				});
			});
			On<rq_helper_list>(rq =>
			{
				List<Account> list = world.Accounts.Where(a => a != account && a.Leader.Index != 0).OrderByDescending(Friend).Take(Rules.MaxFriends).ToList();
				Send(new rs_helper_list
				{
					pageIndex = 0, userSerial = list.Select(a => a.Serial).ToList(), nickName = list.Select(a => a.Nickname).ToList(),
					lastLoginTime = list.Select(a => World.Now - a.LastLogin).ToList(), leaderMonsterIndex = list.Select(a => a.Leader.Index).ToList(),
					leaderMonsterElement = list.Select(a => a.Leader.Element).ToList(), leaderMonsterLevel = list.Select(a => a.Leader.Level).ToList(),
					RemainHelperTime = list.Select(a => Math.Max(0, (account.HelperTime.TryGetValue(a.Serial, out long t) ? t : 0) - World.Now)).ToList()
				});
				Send(new rs_helper_list_end());
			});
			On<rq_helper_history>(rq => HelperHistory());
			On<rq_send_friendship_point>(rq =>
			{
				if (Present(world.Find(rq.toUserSerial)))
					Send(new rs_send_friendship_point { toUserSerial = rq.toUserSerial, lastPresentTime = World.Now });
			});
			On<rq_send_friendship_point_facebook>(rq =>
			{
				if (Present(world.Accounts.Find(a => a.FacebookId == rq.toFacebookSerial && a.FacebookId != 0)))
					Send(new rs_send_friendship_point_facebook { toFacebookSerial = rq.toFacebookSerial, lastPresentTime = World.Now });
			});
			On<rq_update_facebook_id>(rq =>
			{
				bool taken = world.Accounts.Exists(a => a != account && a.FacebookId == rq.facebookID);
				if (!taken)
					account.FacebookId = rq.facebookID;
				Send(new rs_update_facebook_id { result = taken ? 0 : (int)RESULT.SUCCEED });
			});
			On<rq_remove_facebook_id>(rq => account.FacebookId = 0);
			On<rq_facebook_friend_list>(rq =>
			{
				HashSet<string> ids = new HashSet<string>((rq.userIDList ?? string.Empty).Split(new[] { ',', '|', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries));
				List<Account> list = world.Accounts.Where(a => a.FacebookId != 0 && ids.Contains(a.FacebookId.ToString())).ToList();
				Send(new rs_facebook_friend_list
				{
					pageIndex = rq.pageIndex, userSerial = list.Select(a => a.Serial).ToList(), facebookID = list.Select(a => a.FacebookId).ToList(),
					nickName = list.Select(a => a.Nickname).ToList(), lastLoginTime = list.Select(a => World.Now - a.LastLogin).ToList(),
					leaderMonsterIndex = list.Select(a => a.Leader.Index).ToList(), leaderMonsterElement = list.Select(a => a.Leader.Element).ToList(),
					leaderMonsterLevel = list.Select(a => a.Leader.Level).ToList(), remainHelperTime = list.Select(a => 0L).ToList(),
					lastPresentTime = list.Select(a => account.PresentTime.TryGetValue(a.Serial, out long t) ? t : 0).ToList()
				});
			});
			On<rq_facebook_friend_list_end>(rq => Send(new rs_facebook_friend_list_end()));
			On<rq_user_info>(rq =>
			{
				Account other = world.FindByName(rq.nickName);
				Item leader = other == null ? new Item { Level = 0 } : other.Leader;
				List<Character> cs = other == null ? new List<Character>() : other.Characters;
				Send(new rs_user_info
				{
					nickName = rq.nickName, leaderMonsterIndex = leader.Index, leaderMonsterElement = leader.Element, leaderMonsterLevel = leader.Level,
					leaderMonsterExp = (int)leader.Exp, charType = cs.Select(c => (int)c.ClassType).ToList(), charLevel = cs.Select(c => c.Level).ToList()
				});
			});
			On<rq_attendance_list>(rq => Send(new rs_attendance_list { month = account.AttendMonth, count = account.AttendCount }));
			On<rq_register_attendance>(rq => Attend());

			// ---- mail ----
			On<rq_post_list>(rq =>
			{
				account.Posts.RemoveAll(p => p.Expire <= World.Now);
				List<Post> posts = account.Posts;
				Send(new rs_post_list
				{
					pageIndex = 0, postSerial = posts.Select(p => p.Serial).ToList(), fromSerial = posts.Select(p => p.FromSerial).ToList(),
					fromNickName = posts.Select(p => p.FromName).ToList(), message = posts.Select(p => p.Message).ToList(), leaderMonsterIndex = posts.Select(p => p.Leader).ToList(),
					itemType = posts.Select(p => p.ItemType).ToList(), itemIndex = posts.Select(p => p.ItemIndex).ToList(), itemAmount = posts.Select(p => p.Amount).ToList(),
					itemElement = posts.Select(p => p.Element).ToList(), postType = posts.Select(p => p.Type).ToList(), expireDate = posts.Select(p => p.Expire).ToList()
				});
				Send(new rs_post_list_end());
			});
			On<rq_read_post>(rq =>
			{
				Post post = account.Posts.Find(p => p.Serial == rq.postSerial);
				if (post == null)
				{
					Error(ERROR_CMD.ERROR_EXPIRED_POST);
					return;
				}
				Item item = ReadPost(post);
				Send(new rs_read_post { postSerial = post.Serial, postType = post.Type, itemID = item == null ? 0 : item.Id, itemIndex = post.ItemIndex, itemAmount = post.Amount });
			});
			On<rq_read_post_all>(rq =>
			{
				List<int> results = new List<int>();
				foreach (long serial in rq.postSerial)
				{
					Post post = account.Posts.Find(p => p.Serial == serial);
					results.Add(post == null ? (int)ERROR_CMD.ERROR_EXPIRED_POST : 0);
					if (post != null)
						ReadPost(post);
				}
				Send(new rs_read_post_all { result = results, postSerial = rq.postSerial });
			});

			// ---- chat ----
			On<rq_channel_info>(rq =>
			{
				List<int> channels = world.Sessions.Select(s => s.channel).Where(c => c > 0).Distinct().OrderBy(c => c).ToList();
				Send(new rs_channel_info { uid = channels, userCount = channels.Select(c => world.Sessions.Count(s => s.channel == c)).ToList() });
			});
			On<rq_join_channel>(rq =>
			{
				channel = rq.uid;
				Send(new rs_join_channel());
				Send(new rs_send_chat { chatType = 2, chatIndex = 1, intArgs = new List<int> { channel }, strArgs = new List<string>() });
			});
			On<rq_leave_channel>(rq => channel = 0);
			On<rq_send_chat>(rq =>
			{
				rs_send_chat line = new rs_send_chat { chatType = 3, chatIndex = 9, intArgs = new List<int>(), strArgs = new List<string> { account.Nickname, rq.message ?? string.Empty } };
				foreach (Session s in world.Sessions.Where(s => s.channel == channel))
					s.Send(line);
			});

			// ---- account transfer, push, community ----
			On<rq_create_backupkey>(rq =>
			{
				account.BackupKey = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
				account.BackupPassword = rq.password;
				account.BackupExpire = World.Now + 14 * 86400;
				Send(new rs_create_backupkey { backupkey = account.BackupKey });
			});
			On<rq_move_account_info>(rq =>
			{
				Account from;
				byte result = MoveCheck(rq.backupkey, rq.password, out from);
				Send(new rs_move_account_info
				{
					result = result, userserial = from == null ? 0 : from.Serial, nickname = from == null ? string.Empty : from.Nickname,
					gold = from == null ? 0 : (int)from.Gold, dia = from == null ? 0 : from.Dia, ruby = from == null ? 0 : from.Ruby,
					classTypes = from == null ? new List<sbyte>() : from.Characters.Select(c => c.ClassType).ToList(),
					levels = from == null ? new List<sbyte>() : from.Characters.Select(c => (sbyte)c.Level).ToList()
				});
			});
			On<rq_move_account>(rq =>
			{
				Account from;
				byte result = MoveCheck(rq.backupkey, rq.password, out from);
				if (result == 0 && from != account)
				{
					// The restored account takes over this device's credentials; the device's own account goes.
					from.PublicId = account.PublicId;
					from.PrivateId = account.PrivateId;
					from.BackupKey = null;
					world.Accounts.Remove(account);
					account = from;
				}
				Send(new rs_move_account { result = result });
			});
			On<rq_register_push>(rq => { account.PushId = rq.registeredId; Send(new rs_register_push { result = 1 }); });
			On<rq_unregister_push>(rq => { account.PushId = null; Send(new rs_unregister_push { result = 1 }); });
			On<rq_get_backupkey>(rq => Send(new rs_get_backupkey { backupkey = account.BackupKey ?? string.Empty, expiresec = (int)Math.Max(0, account.BackupExpire - World.Now) }));
			On<rq_logout>(rq => { account = null; Send(new rs_logout()); });
			On<rq_hungryapp_auth_check>(rq => Send(new rs_hungryapp_auth_check { result = account.HungryAuth }));
		}
	
		/// <summary>A new guest account: its ids are random bytes, handed out enciphered.</summary>
		private void Regist(string country)
		{
			Account a = world.Create();
			a.PublicId = world.RandomBytes(32);
			a.PrivateId = world.RandomBytes(32);
			a.Country = country ?? string.Empty;
			Send(new rs_regist_account { result = 1, publicId = Crypt(a.PublicId, true), privateId = Crypt(a.PrivateId, true) });
		}

		private void Login(Account found, int failure)
		{
			if (found == null)
			{
				Send(new rs_login { result = failure, nickName = string.Empty });
				return;
			}
			Session old = world.Sessions.Find(s => s.account == found);
			if (old != null)
				old.account = null;
			account = found;
			world.Sessions.Add(this);
			account.LastLogin = World.Now;
			account.Token = Guid.NewGuid().ToString("N");
			Send(new rs_login
			{
				result = 1, adminLevel = 0, gold = account.Gold, dia = account.Dia, ruby = account.Ruby, friendPoint = account.FriendPoint,
				maxInvenItemCount = account.MaxInven, maxPetCardCount = account.MaxPet, maxCharCount = account.MaxChar, nickName = account.Nickname,
				eventMask = account.EventMask, hungryAppAuth = account.HungryAuth, userSerial = account.Serial
			});
			Send(new rs_access_token { token = account.Token });
			Send(new rs_server_features());
			// The ranking challenges and tower entries left (and the wait for the next), and a running wait for the next hunt, which
			// the client counts down.
			if (account.HuntReady > World.Now)
				Send(Timer(1));
			Send(Timer(4));
			Send(Timer(5));
			// The first login of a day checks in, and the points friends earned as helpers are told.
			if (account.AttendDay != DateTime.Today)
				Attend();
			if (account.HelperUses > 0)
				HelperHistory();
		}

		private void Attend()
		{
			DateTime today = DateTime.Today;
			bool fresh = account.AttendDay != today;
			if (fresh)
			{
				if (account.AttendMonth != today.Month)
					account.AttendCount = 0;
				account.AttendMonth = today.Month;
				account.AttendCount++;
				account.AttendDay = today;
				foreach (Grant g in Rules.AttendanceReward(today.Month, account.AttendCount))
					Mail(account, null, g);
			}
			Send(new rs_register_attendance { result = fresh ? 1 : 0, month = account.AttendMonth, count = account.AttendCount });
		}

		private void HelperHistory()
		{
			Send(new rs_helper_history { takenFriendShipPoint = account.HelperPoints, currentFriendShipPoint = account.FriendPoint, helperUseCount = account.HelperUses });
			account.HelperPoints = 0;
			account.HelperUses = 0;
		}

		/// <summary>
		/// The first eight words of an id travel XTEA-enciphered with the session key, as the
		/// client's NetworkData.SetID/GetID expect.
		/// </summary>
		private List<sbyte> Crypt(List<sbyte> id, bool encrypt)
		{
			if (id == null || id.Count < 32)
				return new List<sbyte>();
			uint[] words = new uint[id.Count / 4];
			Buffer.BlockCopy(id.Select(b => (byte)b).ToArray(), 0, words, 0, words.Length * 4);
			for (int i = 0; i < 8; i += 2)
			{
				if (encrypt)
					XTEA.Encryption(ref words[i], ref words[i + 1], key);
				else
					XTEA.Decryption(ref words[i], ref words[i + 1], key);
			}
			byte[] bytes = new byte[words.Length * 4];
			Buffer.BlockCopy(words, 0, bytes, 0, bytes.Length);
			return bytes.Select(b => (sbyte)b).ToList();
		}

		/// <summary>1 free, 2 taken, 4 too short, 5 spaces or control characters.</summary>
		private int NicknameResult(string name)
		{
			if (string.IsNullOrEmpty(name) || name.Length < 4)
				return 4;
			if (name.Any(c => char.IsWhiteSpace(c) || char.IsControl(c)))
				return 5;
			Account owner = world.FindByName(name);
			return owner == null || owner == account ? 1 : 2;
		}

		private void Error(ERROR_CMD code)
		{
			Send(new rs_error { cmd = (int)code, param = 0, message = code.ToString() });
		}

		private void PushUser()
		{
			Send(new rs_user_update
			{
				dia = account.Dia, gold = account.Gold, ruby = account.Ruby, friendPoint = account.FriendPoint, maxInvenItemCount = account.MaxInven,
				maxPetCardCount = account.MaxPet, maxCharCount = account.MaxChar
			});
		}

		private void PushChar(Character ch)
		{
			Send(new rs_char_update { charID = ch.Id, level = ch.Level, skillPoint = ch.SkillPoint, exp = ch.Exp, energy = ch.Energy });
		}

		/// <summary>Tells the client about an item it gained or changed; amount 0 removes a soul card.</summary>
		private void SendCreated(Item item, bool removed = false)
		{
			Send(new rs_item_create
			{
				view = item.View, itemID = item.Id, itemIndex = item.Index, itemAmount = removed ? 0 : item.Amount, itemLevel = item.Level, itemExp = item.Exp,
				itemElementType = item.Element, itemCreateTime = item.Created, isNew = (byte)(removed ? 0 : 1)
			});
		}

		private static void Take(Account owner, Item item, int amount)
		{
			item.Amount = Math.Max(0, item.Amount - amount);
			if (item.Amount == 0)
				owner.Items.Remove(item);
		}

		private rs_item_sell Sell(int view, int id, int amount)
		{
			Item item = account.Find(view, id);
			if (item == null || amount < 1 || amount > item.Amount || item.Slot != 0 && view == 3)
				return new rs_item_sell { result = 0, view = view, sellItemID = id, curSellItemAmount = item == null ? 0 : item.Amount, curGold = account.Gold };
			account.Gold += Rules.SellPrice(item) * amount;
			Take(account, item, view == 3 ? item.Amount : amount);
			return new rs_item_sell { result = 1, view = view, sellItemID = id, curSellItemAmount = item.Amount, curGold = account.Gold };
		}

		private void Upgrade(rq_item_upgrade rq)
		{
			Item target = account.Find(rq.upgradeItemView, rq.upgradeItemID);
			Item material = rq.upgradeItemView == 2 ? null : account.Find(rq.materialItemView, rq.materialItemID);
			Character ch = account.Characters.Find(c => c.Id == rq.charID) ?? account.Char;
			int count = Math.Max(1, (int)rq.materialItemCount);
			if (target == null || rq.upgradeItemView != 2 && (material == null || material == target || material.Amount < count))
			{
				Error(ERROR_CMD.ERROR_ITEM_NOT_EXIST);
				return;
			}
			if (rq.upgradeItemView == 2)
			{
				if (ch == null || ch.SkillPoint < 1)
				{
					Error(ERROR_CMD.ERROR_SKILLPOINT_NOT_ENOUGH);
					return;
				}
				if (target.Level >= Rules.MaxLevel(target))
				{
					Error(ERROR_CMD.ERROR_MAXIMUM_LEVEL);
					return;
				}
				ch.SkillPoint--;
				target.Level++;
				PushChar(ch);
			}
			else
			{
				long cost = Rules.UpgradeGold(target) * count;
				if (account.Gold < cost)
				{
					Error(ERROR_CMD.ERROR_GOLD_NOT_ENOUGH);
					return;
				}
				if (target.Level >= Rules.MaxLevel(target))
				{
					Error(ERROR_CMD.ERROR_MAXIMUM_LEVEL);
					return;
				}
				account.Gold -= cost;
				target.Exp += Rules.MaterialExp(material) * count;
				for (long capacity = Rules.ExpCapacity(target); capacity > 0 && target.Exp >= capacity && target.Level < Rules.MaxLevel(target); capacity = Rules.ExpCapacity(target))
				{
					target.Exp -= capacity;
					target.Level++;
				}
				Take(account, material, count);
				PushUser();
			}
			Send(new rs_item_upgrade
			{
				upgradeItemView = rq.upgradeItemView, upgradeItemID = target.Id, upgradeItemLevel = target.Level, upgradeItemExp = target.Exp,
				materialItemView = rq.materialItemView, materialItemID = rq.materialItemID, materialItemCount = material == null ? 0 : material.Amount
			});
		}

		private rs_update_timer Timer(int type)
		{
			Character ch = account.Char;
			long time = 0;
			int value = 0;
			if (type == 3 && ch != null)
			{
				// Energy comes back one point per refill period while below the level's maximum.
				int max = Rules.MaxEnergy(ch.Level);
				long now = World.Now;
				if (ch.Energy < max && ch.EnergyTime > 0)
				{
					int back = (int)((now - ch.EnergyTime) / Rules.EnergyPeriod);
					ch.Energy = Math.Min(max, ch.Energy + back);
					ch.EnergyTime += back * Rules.EnergyPeriod;
				}
				if (ch.Energy >= max)
					ch.EnergyTime = 0;
				else if (ch.EnergyTime == 0)
					ch.EnergyTime = now;
				time = ch.EnergyTime == 0 ? 0 : ch.EnergyTime + Rules.EnergyPeriod - now;
				value = ch.Energy;
				PushChar(ch);
			}
			else if (type == 1)
				time = Math.Max(0, account.HuntReady - World.Now);
			else if (type == 4)
				value = account.RankChallenges;
			else if (type == 5)
				value = account.TowerEnter;
			return new rs_update_timer { type = type, time = time, typeValue = value };
		}

		/// <summary>Takes a payment of the shop's kind; false when the account cannot pay.</summary>
		private bool Pay(int kind, long cost)
		{
			switch ((ShopPayment.Types)kind)
			{
				case ShopPayment.Types.Gold:
					if (account.Gold < cost) return false;
					account.Gold -= cost;
					return true;
				case ShopPayment.Types.Diamond:
					if (account.Dia < cost) return false;
					account.Dia -= (int)cost;
					return true;
				case ShopPayment.Types.Ruby:
					if (account.Ruby < cost) return false;
					account.Ruby -= (int)cost;
					return true;
				case ShopPayment.Types.Friendship:
					if (account.FriendPoint < cost) return false;
					account.FriendPoint -= (int)cost;
					return true;
				case ShopPayment.Types.None:
					return cost == 0;
			}
			return false;
		}

		private void Purchase(rq_purchase_item rq)
		{
			ShopItem shop = ScriptSingleton<ShopCatalog>.Instant.GetShopItemByIndex(rq.index);
			List<ShopPayment> payments = shop == null ? null : rq.saleIndex != 0 && shop.eventPaymentList != null && shop.eventPaymentList.Count > 0 ? shop.eventPaymentList : shop.normalPaymentList;
			if (payments == null || rq.paymentType < 0 || rq.paymentType >= payments.Count)
			{
				Error(ERROR_CMD.ERROR_ITEM_NOT_SELLING);
				return;
			}
			ShopPayment payment = payments[rq.paymentType];
			if (payment.type == ShopPayment.Types.Cash)
			{
				// Money from a store: only a transaction is opened; the store's receipt decides.
				int tran = world.BattleId();
				account.Transactions[tran] = rq.index;
				Send(new rs_open_transaction { tranid = tran, marketpid = rq.index.ToString() });
				return;
			}
			if (!Pay((int)payment.type, Math.Max(rq.itemCost, 0)))
			{
				Error(payment.type == ShopPayment.Types.Gold ? ERROR_CMD.ERROR_GOLD_NOT_ENOUGH : payment.type == ShopPayment.Types.Ruby ? ERROR_CMD.ERROR_RUBY_NOT_ENOUGH
					: payment.type == ShopPayment.Types.Friendship ? ERROR_CMD.ERROR_FRIENDPOINT_NOT_ENOUGH : ERROR_CMD.ERROR_DIA_NOT_ENOUGH);
				return;
			}
			rs_purchase_item reply = new rs_purchase_item
			{
				shopIndex = rq.index, purchaseItemView = new List<int>(), purchaseItemID = new List<int>(), purchaseItemIndex = new List<int>(),
				purchaseItemAmount = new List<int>(), autoSellGold = new List<long>()
			};
			Character ch = account.Char;
			if (shop.directBuy != null && shop.directBuy.type != ShopDirectBuy.Types.None)
				DirectBuy(shop.directBuy.type, ch);
			foreach (Grant g in Rules.Goods(rq.index, rq.choiceGachaIndex, world.Random))
			{
				Item item = Give(g);
				if (item == null)
					continue;
				SendCreated(item);
				reply.purchaseItemView.Add(item.View);
				reply.purchaseItemID.Add(item.Id);
				reply.purchaseItemIndex.Add(item.Index);
				reply.purchaseItemAmount.Add(g.Amount);
				reply.autoSellGold.Add(0);
			}
			foreach (Buff buff in Rules.Buffs(rq.index))
			{
				buff.Serial = world.BattleId();
				account.Buffs.RemoveAll(b => b.Index == buff.Index);
				account.Buffs.Add(buff);
				Send(new rs_create_buff { buffSerial = buff.Serial, index = buff.Index, rate = buff.Rate, remainTime = buff.End - World.Now });
			}
			PushUser();
			Send(reply);
		}

		private rs_open_char_slot OpenSlots()
		{
			return new rs_open_char_slot
			{
				slotIndex = account.MaxChar, invenItemCount = account.MaxInven, petCardCount = account.MaxPet, itemIndex = new List<int>(), itemCount = new List<int>()
			};
		}

		private void DirectBuy(ShopDirectBuy.Types type, Character ch)
		{
			switch (type)
			{
				case ShopDirectBuy.Types.CharacterSlot:
				case ShopDirectBuy.Types.CharacterSlotBuyThird:
					account.MaxChar = Math.Min(account.MaxChar + 1, Rules.MaxCharacters);
					// The select screen asks for its slots before the purchase is made: it is told the bought one.
					Send(OpenSlots());
					break;
				case ShopDirectBuy.Types.InventoryExtension:
					account.MaxInven += Rules.SlotStep;
					break;
				case ShopDirectBuy.Types.SoulCardExtension:
					account.MaxPet += Rules.SlotStep;
					break;
				case ShopDirectBuy.Types.SexChange:
					if (ch != null)
					{
						ch.Gender = (sbyte)(ch.Gender == 1 ? 2 : 1);
						Send(new rs_change_gender { gender = ch.Gender });
					}
					break;
				case ShopDirectBuy.Types.SkillTreeInitiailze:
					if (ch != null)
					{
						List<Item> skills = account.Items.FindAll(i => i.View == 2 && i.CharId == ch.Id);
						ch.SkillPoint += skills.Sum(i => i.Level);
						account.Items.RemoveAll(skills.Contains);
						PushChar(ch);
						Send(new rs_skill_clear { result = 1, skillPoint = ch.SkillPoint });
					}
					break;
				case ShopDirectBuy.Types.RankingChallengeCountInit:
					account.RankChallenges = Rules.RankChallenges;
					Send(Timer(4));
					break;
				case ShopDirectBuy.Types.BattleHuntingCoolTimeReset:
					account.HuntReady = 0;
					Send(Timer(1));
					break;
			}
		}

		/// <summary>Puts a grant into the account: money straight into the wallet, the rest into its view.</summary>
		private Item Give(Grant g)
		{
			switch (Rules.Money(g.Index))
			{
				case ShopPayment.Types.Gold: account.Gold += g.Amount; return null;
				case ShopPayment.Types.Diamond: account.Dia += g.Amount; return null;
				case ShopPayment.Types.Ruby: account.Ruby += g.Amount; return null;
				case ShopPayment.Types.Friendship: account.FriendPoint += g.Amount; return null;
			}
			Item item = account.Add(g.View, g.Index, g.Amount, g.Element, 0);
			if (g.Level > 1)
				item.Level = g.Level;
			return item;
		}

		private List<int> BuffRates()
		{
			List<int> rates = new List<int> { 0, 0, 0, 0 };
			foreach (Buff buff in account.Buffs.Where(b => b.End > World.Now))
			{
				int at = (int)ShopBuff.GetTypes(buff.Index) + 1;
				if (at > 0 && at < rates.Count)
					rates[at] = buff.Rate;
			}
			return rates;
		}

		private void MonsterKill(rq_monster_kill rq)
		{
			Character ch = account.Characters.Find(c => c.Id == rq.charID) ?? account.Char;
			if (ch == null || !account.Battle.Remove(rq.battleID))
			{
				Error(ERROR_CMD.ERROR_INVALID_BATTLE_ID);
				return;
			}
			long exp = Rules.KillExp(rq.monsterIndex), gold = Rules.KillGold(rq.monsterIndex);
			Buff expUp = account.Buffs.Find(b => b.End > World.Now && ShopBuff.GetTypes(b.Index) == ShopBuff.Types.ExpUp);
			Buff goldUp = account.Buffs.Find(b => b.End > World.Now && ShopBuff.GetTypes(b.Index) == ShopBuff.Types.GoldUp);
			if (expUp != null) exp += exp * expUp.Rate / 100;
			if (goldUp != null) gold += gold * goldUp.Rate / 100;
			account.Gold += gold;
			PushUser();
			ch.Exp += exp;
			for (long capacity = Rules.CharExpCapacity(ch.Level); capacity > 0 && ch.Exp >= capacity && ch.Level < Rules.MaxCharLevel; capacity = Rules.CharExpCapacity(ch.Level))
			{
				ch.Exp -= capacity;
				ch.Level++;
				ch.SkillPoint += Math.Max(0, Rules.SkillPoint(ch.Level) - Rules.SkillPoint(ch.Level - 1));
				ch.Energy = Math.Max(ch.Energy, Rules.MaxEnergy(ch.Level));
				Send(new rs_char_level_up { charID = ch.Id, level = ch.Level });
			}
			PushChar(ch);
			rs_monster_kill reply = new rs_monster_kill { charID = ch.Id, rewardExp = exp, rewardGold = gold, rewardItemID = new List<int>(), rewardPetID = new List<int>(), rewardPieceID = new List<int>() };
			foreach (Grant g in Rules.KillDrops(rq.monsterIndex))
			{
				Item item = Give(g);
				if (item == null)
					continue;
				SendCreated(item);
				(item.View == 4 ? reply.rewardPieceID : item.View == 3 ? reply.rewardPetID : reply.rewardItemID).Add(item.Id);
			}
			Send(reply);
		}

		private void SpotResult(rq_spot_result rq)
		{
			rs_spot_result reply = new rs_spot_result
			{
				endtype = rq.endType, candidateItemIndex = new List<int>(), candidateItemCount = new List<int>(), selectedItemIndex = new List<int>(),
				selectedItemCount = new List<int>(), selectedItemID = new List<int>()
			};
			Character ch = account.Char;
			if (rq.endType == 1 && account.Spot != 0 && account.Battle.Count == 0 && ch != null)
			{
				if (!account.Cleared(ch, account.Spot))
					SendCreated(account.Add(5, account.Spot, 1, 0, ch.Id));
				List<Grant> candidates = Rules.ClearRewards(account.Spot);
				foreach (Grant g in candidates)
				{
					reply.candidateItemIndex.Add(g.Index);
					reply.candidateItemCount.Add(g.Amount);
				}
				foreach (Grant g in candidates.OrderBy(g => world.Random.Next()).Take(Rules.ClearRewardCount(account.Spot)))
				{
					Item item = Give(g);
					if (item != null)
						SendCreated(item);
					reply.selectedItemIndex.Add(g.Index);
					reply.selectedItemCount.Add(g.Amount);
					reply.selectedItemID.Add(item == null ? 0 : item.Id);
				}
				if (account.Helper > 0)
				{
					Account helper = world.Find(account.Helper);
					if (helper != null)
					{
						helper.FriendPoint += Rules.HelperPoint;
						helper.HelperPoints += Rules.HelperPoint;
						helper.HelperUses++;
					}
				}
				PushUser();
			}
			account.Battle.Clear();
			account.Spot = 0;
			account.Helper = 0;
			Send(reply);
		}

		private void StartPvp(Account enemy, Character ch, int battleType)
		{
			account.PvpBattle = world.BattleId();
			account.PvpEnemy = enemy.Serial;
			account.PvpType = battleType;
			Send(PvpJoin(enemy, ch, battleType));
		}

		private rs_pvp_spot_join PvpJoin(Account owner, Character ch, int battleType)
		{
			List<Item> equips = ch == null ? new List<Item>() : owner.Items.Where(i => i.View == 1 && i.Slot > 0 && i.CharId == ch.Id).OrderBy(i => i.Slot).ToList();
			List<Item> skills = ch == null ? new List<Item>() : owner.Items.Where(i => i.View == 2 && i.CharId == ch.Id).ToList();
			List<Item> pets = owner.Items.Where(i => i.View == 3 && i.Slot > 0 && i.Slot <= 3).OrderBy(i => i.Slot).ToList();
			return new rs_pvp_spot_join
			{
				battleID = account.PvpBattle, battleType = (byte)battleType, charNickname = owner.Nickname, rank = Ranked().IndexOf(owner) + 1,
				charLevel = ch == null ? 0 : ch.Level, charClass = ch == null ? 0 : ch.ClassType, charGender = ch == null ? 0 : ch.Gender,
				addAtk = ch == null ? 0 : ch.AddAtk, addDef = ch == null ? 0 : ch.AddDef, addHp = ch == null ? 0 : ch.AddHp, addMp = ch == null ? 0 : ch.AddMp,
				equipIndex = equips.Select(i => i.Index).ToList(), equipLevel = equips.Select(i => i.Level).ToList(), equipElementType = equips.Select(i => i.Element).ToList(),
				skillIndex = skills.Select(i => i.Index).ToList(), skillLevel = skills.Select(i => i.Level).ToList(), skillEquipSlot = skills.Select(i => i.Slot).ToList(),
				petIndex = pets.Select(i => i.Index).ToList(), petLevel = pets.Select(i => i.Level).ToList(), petElementType = pets.Select(i => i.Element).ToList(),
				language = owner.Country
			};
		}

		private List<Account> Ranked()
		{
			return world.Accounts.Where(a => a.Characters.Count > 0).OrderByDescending(a => a.RankPoint).ThenBy(a => a.Serial).ToList();
		}

		private void SendRanks(int type, List<Account> list, int start)
		{
			List<Account> ranked = Ranked();
			if (start == ushort.MaxValue)
			{
				type = 3;
				start = Math.Max(0, ranked.IndexOf(account) - 50);
				list = ranked.Skip(start).Take(100).ToList();
			}
			Send(new rs_rb_ranklist
			{
				listtype = (byte)type, start = start, charids = list.Select(a => (long)(a.Char ?? a.Characters[0]).Id).ToList(), ranks = list.Select(a => ranked.IndexOf(a) + 1).ToList(),
				playtimes = list.Select(a => a.RankPlay).ToList(), nicknames = list.Select(a => a.Nickname).ToList(),
				classtypes = list.Select(a => (a.Char ?? a.Characters[0]).ClassType).ToList(), levels = list.Select(a => (sbyte)(a.Char ?? a.Characters[0]).Level).ToList(),
				revengeids = list.Select(a => account.Revenge.Contains(a.Serial) ? (int)a.Serial : 0).ToList(), revenged = list.Select(a => (sbyte)0).ToList(),
				userSerial = list.Select(a => a.Serial).ToList(), countries = list.Select(a => a.Country).ToList()
			});
		}

		/// <summary>
		/// A ranked match played: the step of points goes from the loser to the winner. A ranking match counts as lost when it
		/// starts (its client tells only a win); its win then turns that loss into a win, moving twice the step.
		/// </summary>
		private void RankResult(Account opp, bool win, bool turnsLoss = false)
		{
			if (!turnsLoss)
				account.RankPlay++;
			if (win)
				account.RankWin++;
			int change = (win ? Rules.RankStep : -Rules.RankStep) * (turnsLoss ? 2 : 1);
			account.RankPoint += change;
			if (opp != null)
			{
				opp.RankPoint -= change;
				if (win)
					opp.Revenge.Add(account.Serial);
			}
		}

		/// <summary>Friendship points to a game or Facebook friend, once a day to each; false (and the wait told) when refused.</summary>
		private bool Present(Account to)
		{
			long now = World.Now;
			if (to == null || account.PresentTime.TryGetValue(to.Serial, out long last) && now - last < 86400)
			{
				Error(ERROR_CMD.ERROR_FRIENDSHIP_POINT_PRESENT_WAITING);
				return false;
			}
			account.PresentTime[to.Serial] = now;
			to.FriendPoint += Rules.PresentPoint;
			return true;
		}

		private bool Friend(Account other)
		{
			return account.Friends.TryGetValue(other.Serial, out int relation) && relation == (int)FriendData.Relations.Accept;
		}

		/// <summary>Asks another account for friendship: it sees a waiting request from us.</summary>
		private bool Invite(Account other)
		{
			if (other == null)
				Error(ERROR_CMD.ERROR_INVALID_FRIEND_NICKNAME);
			else if (other == account)
				Error(ERROR_CMD.ERROR_CANT_INVITE_MYSELF);
			else if (account.Friends.ContainsKey(other.Serial) && Friend(other))
				Error(ERROR_CMD.ERROR_ALREADY_FRIEND);
			else if (other.Friends.ContainsKey(account.Serial))
				Error(ERROR_CMD.ERROR_ALREADY_APPLY_FRIEND);
			else if (account.Friends.Count(f => f.Value == (int)FriendData.Relations.Accept) >= Rules.MaxFriends)
				Error(ERROR_CMD.ERROR_MAX_FRIEND_LIST_USER);
			else
			{
				other.Friends[account.Serial] = (int)FriendData.Relations.Request;
				return true;
			}
			return false;
		}

		/// <summary>Posts a grant (or a user's message) to an account; its client hears of new mail.</summary>
		private void Mail(Account to, Account from, Grant g, string message = "")
		{
			to.Posts.Add(new Post
			{
				Serial = world.PostSerial(), FromSerial = from == null ? 0 : from.Serial, FromName = from == null ? string.Empty : from.Nickname, Message = message,
				Type = g.Post, ItemType = g.View, ItemIndex = g.Index, Amount = g.Amount, Element = g.Element, Leader = from == null ? 0 : from.Leader.Index
			});
			foreach (Session s in world.Sessions.Where(s => s.account == to))
				s.Send(new rs_new_post());
		}

		private Item ReadPost(Post post)
		{
			account.Posts.Remove(post);
			if (post.ItemIndex == 0 || post.Amount == 0)
				return null;
			Item item = Give(new Grant { View = Rules.View(post.ItemIndex), Index = post.ItemIndex, Amount = post.Amount, Element = post.Element });
			if (item != null)
				SendCreated(item);
			PushUser();
			return item;
		}

		/// <summary>0 ok, 1 no such key, 2 wrong password, 3 expired.</summary>
		private byte MoveCheck(string key, string password, out Account from)
		{
			from = world.Accounts.Find(a => a.BackupKey != null && a.BackupKey == key);
			if (from == null)
				return 1;
			if (from.BackupPassword != password)
				return 2;
			if (from.BackupExpire < World.Now)
				return 3;
			return 0;
		}

		private bool SameOwner(Item item, int view, int charId)
		{
			return view == 3 || item.CharId == charId;
		}
	}
}
