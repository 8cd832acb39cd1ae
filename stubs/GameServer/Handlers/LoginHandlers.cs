// Part of the game server stand-in (stubs/GameServer): the login screen's requests (version check,
// server list, accounts, login, password change) and the heartbeat answer.
using System;
using System.Collections.Generic;
using Components.Entities;
using Components.Enumerations;

namespace GameServerStandIn
{
    static class LoginHandlers
    {
        [Handles(GameCmdEnums.GetVersion)]
        static void GetVersion(Session session, Request request)
        {
            string version = request.Payload<string>();
            session.Send(version == session.Server.Version ? GameCmdResult.GetVersionTrue : GameCmdResult.GetVersionFalse);
        }

        // The one server there is: this stand-in, at the address the client reconnects to.
        [Handles(GameCmdEnums.GetServerList)]
        static void GetServerList(Session session, Request request)
        {
            List<ServerList> list = new List<ServerList>
            {
                new ServerList
                {
                    Id = 1,
                    ServerName = Catalogue.ServerName,
                    ServerIP = "127.0.0.1:" + session.Server.Port,
                    ServerPort = Catalogue.AppName,
                }
            };
            session.Send(GameCmdResult.ReturnServerList, list);
        }

        [Handles(GameCmdEnums.CreateNewUser)]
        static void CreateNewUser(Session session, Request request)
        {
            Users user = request.Payload<Users>();
            if (user == null || string.IsNullOrEmpty(user.Uemail) || string.IsNullOrEmpty(user.Upwd)
                || session.World.Accounts.ContainsKey(user.Uemail))
            {
                session.Send(GameCmdResult.CreateUserFalse);
                return;
            }
            AddAccount(session.World, user);
            session.Send(GameCmdResult.CreateUserTrue);
        }

        [Handles(GameCmdEnums.Login)]
        static void Login(Session session, Request request)
        {
            Users user = request.Payload<Users>();
            Users account = null;
            if (user != null && user.Uemail != null)
            {
                session.World.Accounts.TryGetValue(user.Uemail, out account);
            }
            if (account == null || string.IsNullOrEmpty(user.Upwd) || account.Upwd != user.Upwd)
            {
                session.Send(GameCmdResult.LoginFalse);
                return;
            }
            LoggedIn(session, account);
        }

        // A guest name the server has not seen makes a new account; a known one logs in by its password.
        [Handles(GameCmdEnums.GuestUserLogin)]
        static void GuestUserLogin(Session session, Request request)
        {
            Users user = request.Payload<Users>();
            if (user == null || string.IsNullOrEmpty(user.Uemail) || string.IsNullOrEmpty(user.Upwd))
            {
                session.Send(GameCmdResult.LoginFalse);
                return;
            }
            Users account;
            if (!session.World.Accounts.TryGetValue(user.Uemail, out account))
            {
                account = AddAccount(session.World, user);
            }
            else if (account.Upwd != user.Upwd)
            {
                session.Send(GameCmdResult.LoginFalse);
                return;
            }
            LoggedIn(session, account);
        }

        // Upwd is the new password and RePwd its confirmation (the screen's txtCUserPwd and
        // txtCUserConfirmPwd): the account must exist and the two must match.
        [Handles(GameCmdEnums.ChangePwd)]
        static void ChangePwd(Session session, Request request)
        {
            Users user = request.Payload<Users>();
            Users account = null;
            if (user != null && user.Uemail != null)
            {
                session.World.Accounts.TryGetValue(user.Uemail, out account);
            }
            bool changed = account != null && !string.IsNullOrEmpty(user.Upwd) && user.Upwd == user.RePwd;
            if (changed)
            {
                account.Upwd = user.Upwd;
            }
            session.Send(GameCmdResult.ReturnChangePwdResult, changed);
        }

        // The client's answer to the CheckAlive push; nothing to reply.
        [Handles(GameCmdEnums.AswerAlive)]
        static void AswerAlive(Session session, Request request)
        {
        }

        static Users AddAccount(World world, Users user)
        {
            Users account = new Users
            {
                Userid = world.NewUserId(),
                Uemail = user.Uemail,
                Upwd = user.Upwd,
                Ustate = user.Ustate,
                Uaddtime = DateTime.Now,
            };
            world.Accounts[account.Uemail] = account;
            return account;
        }

        // LoginTrue carries the account record, without its password.
        static void LoggedIn(Session session, Users account)
        {
            session.Account = account;
            Users reply = World.Copy(account);
            reply.Upwd = null;
            reply.RePwd = null;
            session.Send(GameCmdResult.LoginTrue, reply);
        }
    }
}
