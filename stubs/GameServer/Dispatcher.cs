// Part of the game server stand-in (stubs/GameServer): the dispatch table, keyed by GameCmdEnums.
// A handler is any static method of this assembly marked [Handles(GameCmdEnums.X)] with the shape
// `static void Name(Session session, Request request)`; handler files for each area add their own
// without touching this one. Handlers run under the World lock, one at a time.
using System;
using System.Collections.Generic;
using System.Reflection;
using Components.Enumerations;

namespace GameServerStandIn
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class HandlesAttribute : Attribute
    {
        public HandlesAttribute(GameCmdEnums command)
        {
            Command = command;
        }

        public GameCmdEnums Command { get; private set; }
    }

    public static class Dispatcher
    {
        static readonly Dictionary<GameCmdEnums, Action<Session, Request>> handlers = Build();

        static Dictionary<GameCmdEnums, Action<Session, Request>> Build()
        {
            Dictionary<GameCmdEnums, Action<Session, Request>> table = new Dictionary<GameCmdEnums, Action<Session, Request>>();
            foreach (Type type in typeof(Dispatcher).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    HandlesAttribute handles = method.GetCustomAttribute<HandlesAttribute>();
                    if (handles == null)
                    {
                        continue;
                    }
                    if (table.ContainsKey(handles.Command))
                    {
                        throw new InvalidOperationException("two handlers for " + handles.Command + ": " + type.Name + "." + method.Name);
                    }
                    table[handles.Command] = (Action<Session, Request>)method.CreateDelegate(typeof(Action<Session, Request>));
                }
            }
            return table;
        }

        public static void Handle(Session session, Request request)
        {
            Action<Session, Request> handler;
            if (!handlers.TryGetValue(request.Command, out handler))
            {
                Console.Error.WriteLine("[server] no handler for request " + request.Code + " (" + request.Command + ")");
                return;
            }
            lock (session.World)
            {
                try
                {
                    handler(session, request);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[server] " + request.Command + " failed: " + e);
                }
            }
        }
    }
}
