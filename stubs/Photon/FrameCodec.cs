// Stand-in for the Photon wire protocol: the one frame format that PhotonPeer (this library) and the
// game server stand-in (stubs/GameServer) share over TCP. Not part of Photon's API.
//
// A frame is: int32 body length, then the body:
//   kind byte, code byte, parameter count byte,
//   and per parameter: key byte, type tag byte, value.
// Values: byte[] (int32 length + bytes), int (int32), string (UTF-8, int32 length + bytes), bool (byte).
// Integers are little-endian.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Write builds the body in memory first so its length is known, then sends the length prefix
    /// and body together in one stream write and flush. Read reverses this: ReadFull loops over
    /// partial Stream.Read calls until each buffer is full or a read returns 0. On decoding, a
    /// parameter whose key was already read overwrites the earlier value in the dictionary.
    /// </summary>
    public sealed class Frame
    {
        public byte Kind;
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public static class FrameCodec
    {
        // Frame kinds.
        public const byte Request = 1;
        public const byte Response = 2;
        public const byte EncryptionRequest = 3;
        public const byte EncryptionAnswer = 4;

        // Parameter type tags.
        const byte TagBytes = 1;
        const byte TagInt = 2;
        const byte TagString = 3;
        const byte TagBool = 4;

        public static void Write(Stream stream, Frame frame)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write(frame.Kind);
            w.Write(frame.Code);
            Dictionary<byte, object> parameters = frame.Parameters ?? new Dictionary<byte, object>();
            w.Write((byte)parameters.Count);
            foreach (KeyValuePair<byte, object> p in parameters)
            {
                w.Write(p.Key);
                object v = p.Value;
                if (v is byte[] bytes)
                {
                    w.Write(TagBytes);
                    w.Write(bytes.Length);
                    w.Write(bytes);
                }
                else if (v is int i)
                {
                    w.Write(TagInt);
                    w.Write(i);
                }
                else if (v is string s)
                {
                    byte[] text = Encoding.UTF8.GetBytes(s);
                    w.Write(TagString);
                    w.Write(text.Length);
                    w.Write(text);
                }
                else if (v is bool b)
                {
                    w.Write(TagBool);
                    w.Write(b);
                }
                else
                {
                    throw new NotSupportedException("parameter " + p.Key + " has a type the frame format does not carry: " + (v == null ? "null" : v.GetType().FullName));
                }
            }
            w.Flush();

            MemoryStream whole = new MemoryStream();
            BinaryWriter lw = new BinaryWriter(whole);
            lw.Write((int)body.Length);
            lw.Write(body.GetBuffer(), 0, (int)body.Length);
            lw.Flush();
            byte[] frameBytes = whole.ToArray();
            stream.Write(frameBytes, 0, frameBytes.Length);
            stream.Flush();
        }

        // Returns null when the stream ends between frames; throws when it ends inside one.
        public static Frame Read(Stream stream)
        {
            byte[] head = new byte[4];
            int got = ReadFull(stream, head);
            if (got == 0)
            {
                return null;
            }
            if (got < 4)
            {
                throw new EndOfStreamException();
            }
            int length = BinaryPrimitives.ReadInt32LittleEndian(head);
            byte[] bodyBytes = new byte[length];
            if (ReadFull(stream, bodyBytes) < length)
            {
                throw new EndOfStreamException();
            }

            BinaryReader r = new BinaryReader(new MemoryStream(bodyBytes));
            Frame frame = new Frame();
            frame.Kind = r.ReadByte();
            frame.Code = r.ReadByte();
            int count = r.ReadByte();
            for (int n = 0; n < count; n++)
            {
                byte key = r.ReadByte();
                byte tag = r.ReadByte();
                object value;
                switch (tag)
                {
                    case TagBytes:
                        value = r.ReadBytes(r.ReadInt32());
                        break;
                    case TagInt:
                        value = r.ReadInt32();
                        break;
                    case TagString:
                        value = Encoding.UTF8.GetString(r.ReadBytes(r.ReadInt32()));
                        break;
                    case TagBool:
                        value = r.ReadBoolean();
                        break;
                    default:
                        throw new InvalidDataException("unknown parameter type tag " + tag);
                }
                frame.Parameters[key] = value;
            }
            return frame;
        }

        static int ReadFull(Stream stream, byte[] buffer)
        {
            int total = 0;
            while (total < buffer.Length)
            {
                int n = stream.Read(buffer, total, buffer.Length - total);
                if (n == 0)
                {
                    break;
                }
                total += n;
            }
            return total;
        }
    }
}
