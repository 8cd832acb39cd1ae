/*
 * Converts objects to and from protobuf-net bytes and wraps them in Photon operation requests.
 * CreateCMD parses the code string as a byte and stores the serialized data in the parameter
 * dictionary under that same code.
 */
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using System.IO;
using System;
using ProtoBuf;

public class GameCMDFormat
{
    public static byte[] Serialize<T>(T instance)
    {
        byte[] array = null;
        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize(ms, instance);
            // GetBuffer returns the whole internal buffer, which can be longer than the data
            // written, so only the first Position bytes are copied.
            array = new byte[ms.Position];
            byte[] realByteArray = ms.GetBuffer();
            Array.Copy(realByteArray, array, array.Length);
        }
        return array;
    }

    public static T Deserialize<T>(byte[] bytes)
    {
        // Null or empty input yields default(T) rather than an exception.
        if (bytes == null || bytes.Length == 0) return default(T);
        using (MemoryStream ms = new MemoryStream(bytes))
        {
            return Serializer.Deserialize<T>(ms);
        }
    }

    public static OperationRequest CreateCMD(string operationCode, object data)
    {
        OperationRequest operationRequest = new OperationRequest();
        // Convert.ToByte throws for text that is not a number from 0 to 255.
        operationRequest.OperationCode = Convert.ToByte(operationCode);
        Dictionary<byte, object> operationDictionary = new Dictionary<byte, object>();
        operationDictionary.Add(operationRequest.OperationCode, GameCMDFormat.Serialize(data));
        operationRequest.Parameters = operationDictionary;
        return operationRequest;
    }
}
