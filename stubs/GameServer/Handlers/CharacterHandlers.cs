// Part of the game server stand-in (stubs/GameServer): the character-select screen's requests (list,
// create, enter the game, delete, rename), and the forced exit of a character that logs in again
// from another connection.
using System;
using System.Collections.Generic;
using Components.Entities;
using Components.Enumerations;

namespace GameServerStandIn
{
    static class CharacterHandlers
    {
        [Handles(GameCmdEnums.GetUserHumInfoList)]
        static void GetUserHumInfoList(Session session, Request request)
        {
            Users user = request.Payload<Users>();
            SendHumInfoList(session, user == null ? null : user.Uemail);
        }

        [Handles(GameCmdEnums.CreateNewHum)]
        static void CreateNewHum(Session session, Request request)
        {
            HumInfo asked = request.Payload<HumInfo>();
            World world = session.World;
            if (asked == null || asked.nAccount == null || !world.Accounts.ContainsKey(asked.nAccount)
                || string.IsNullOrEmpty(asked.sChrName) || world.FindHumByName(asked.sChrName) != null)
            {
                session.Send(GameCmdResult.CreateHumFalse);
                return;
            }
            int idx = world.NewHumId();
            int job = (int)Catalogue.JobOfHead(asked.HeadId);
            Hum hum = new Hum
            {
                Info = new HumInfo
                {
                    nIndx = idx,
                    sChrName = asked.sChrName,
                    nAccount = asked.nAccount,
                    HeadId = asked.HeadId,
                    dModDate = DateTime.Now,
                },
                Data = Catalogue.NewHumData(world, idx, asked.sChrName, job),
            };
            world.Hums[idx] = hum;
            session.Send(GameCmdResult.CreateHumTrue);
        }

        // Enter the game: the character must belong to the account whose id comes under
        // ParameterKeyEnum.UserID. A connection already playing it gets ReturnForceExits.
        [Handles(GameCmdEnums.GetUserLoginHumData)]
        static void GetUserLoginHumData(Session session, Request request)
        {
            HumInfo asked = request.Payload<HumInfo>();
            World world = session.World;
            Hum hum = asked == null ? null : world.FindHum(asked.nIndx);
            Users owner = null;
            if (hum != null)
            {
                world.Accounts.TryGetValue(hum.Info.nAccount, out owner);
            }
            if (owner == null || owner.Userid != request.Int((byte)ParameterKeyEnum.UserID) || hum.Info.boGMDeleted)
            {
                Console.Error.WriteLine("[server] GetUserLoginHumData refused for character " + (asked == null ? "?" : asked.nIndx.ToString()));
                return;
            }

            Session other = world.SessionPlaying(hum);
            if (other != null && other != session)
            {
                other.Hum = null;
                other.Send(GameCmdResult.ReturnForceExits);
            }
            if (session.Hum != null && session.Hum != hum)
            {
                session.Hum.Data.IsOnline = false;
            }
            session.Hum = hum;
            hum.Data.IsOnline = true;
            hum.Data.LoginTime = DateTime.Now;
            world.FillDailyFights(hum);
            session.Send(GameCmdResult.returnHumData, hum.Data);
        }

        // No reply case of its own: the account's list, without the character, answers it.
        [Handles(GameCmdEnums.DeleteHumInfo)]
        static void DeleteHumInfo(Session session, Request request)
        {
            HumInfo asked = request.Payload<HumInfo>();
            if (asked == null)
            {
                return;
            }
            World world = session.World;
            Hum hum = world.FindHum(asked.nIndx);
            string account = asked.nAccount;
            if (hum != null && world.SessionPlaying(hum) == null)
            {
                account = hum.Info.nAccount;
                world.Hums.Remove(hum.Info.nIndx);
            }
            SendHumInfoList(session, account);
        }

        [Handles(GameCmdEnums.ChangeCharName)]
        static void ChangeCharName(Session session, Request request)
        {
            HumDataIndex asked = request.Payload<HumDataIndex>();
            World world = session.World;
            Hum hum = asked == null ? null : world.FindHum(asked.nIdx);
            if (hum == null || string.IsNullOrEmpty(asked.sChrName) || world.FindHumByName(asked.sChrName) != null)
            {
                session.Send(GameCmdResult.ChangeCharNameFalse);
                return;
            }
            hum.Info.sChrName = asked.sChrName;
            hum.Info.dModDate = DateTime.Now;
            hum.Data.sChrName = asked.sChrName;
            session.Send(GameCmdResult.ChangeCharNameTrue);
            SendHumInfoList(session, hum.Info.nAccount);
        }

        static void SendHumInfoList(Session session, string account)
        {
            List<HumInfo> list = account == null ? new List<HumInfo>() : session.World.HumInfosOf(account);
            session.Send(GameCmdResult.ReturnHumInfoList, list);
        }
    }
}
