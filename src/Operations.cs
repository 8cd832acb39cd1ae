/*
 * Builds the Photon OperationRequest objects the client sends for each game command, and supplies
 * the byte helpers they depend on: protobuf-net serialization and its inverse, plus Rijndael
 * encryption and decryption with a key and IV the caller passes in. Every request builder takes
 * the same path: it converts a GameCmdEnums member to the request's byte OperationCode, runs one
 * payload through Serialize, and stores the bytes in a new parameter dictionary under that same
 * code byte. Three builders also read the shared GameSettings.User and add its Userid under a
 * second key, so that user must be set before they are called. No builder keeps state between
 * calls, and each call returns a new request.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using Components.Entities;
using ExitGames.Client.Photon;
using Components.Enumerations;

public static class Operations  {

    //加密的密码和Vi向量
    static string Key { get { return "PLACEHOLDER_AES_KEY_32_BYTES_XXX"; } }
    static string IV { get { return "PLACEHOLDER_IV16"; } }

    /// <summary>
    ///  AES 加密算法
    /// </summary>
    /// <param name="inputdata">输入字符串</param>
    /// <param name="strKey">密钥</param>
    /// <returns></returns>
    public static byte[] AESEncrypt(byte[] inputdata, byte[] iv, string strKey)
    {
        // Rijndael.Create gives a cipher with a 128-bit block, CBC mode and PKCS7 padding by
        // default. With the 32-byte key set below it therefore works as AES-256 in CBC mode.
        // AESDecrypt creates the same kind of object with the same defaults, which is what lets it
        // reverse this output.
        SymmetricAlgorithm asymmetricKey = Rijndael.Create();
        // The key set below is the UTF-8 bytes of the first 32 characters of strKey. If strKey has
        // fewer than 32 characters, Substring throws ArgumentOutOfRangeException, and characters
        // after the 32nd are ignored. Thirty-two ASCII characters give a 32-byte key, but any
        // multi-byte character pushes the byte count past 32, and the Key setter then throws
        // CryptographicException. The iv array must be exactly 16 bytes to match the block size,
        // or the IV setter throws as well.
        byte[] encryptData = inputdata;

        // Set the secret key for the AES algorithm.

        asymmetricKey.Key = Encoding.UTF8.GetBytes(strKey.Substring(0, 32));

        // Set the initialization vector for the AES algorithm.

        asymmetricKey.IV = iv;

        // The ciphertext collects in this memory stream. The CryptoStream below writes each block
        // into it as soon as the block is complete.
        using (var memoryStream = new MemoryStream())
        {

            // CreateEncryptor takes the key and IV at the moment it is called, so both must be
            // assigned above this line. Changing them later would not affect this stream.
            using (var aesEncryptStream = new CryptoStream(memoryStream, asymmetricKey.CreateEncryptor(), CryptoStreamMode.Write))
            {

                // The whole input is written in a single call. The CryptoStream holds back any
                // trailing partial block until the final flush.
                aesEncryptStream.Write(encryptData, 0, encryptData.Length);

                // FlushFinalBlock pads the last block and writes it out; without it, the memory
                // stream would lack the final block and AESDecrypt could not undo the result. With
                // PKCS7 the output length is the input length rounded up to the next multiple of
                // 16, and a whole extra block is added when the input is already aligned. For
                // example, 20 input bytes give 32, 16 give 32, and 0 give 16.
                aesEncryptStream.FlushFinalBlock();

                // ToArray copies only the bytes written into a new array. The result is therefore
                // exactly the ciphertext length, whatever the stream's internal capacity.
                byte[] buf = memoryStream.ToArray();

                aesEncryptStream.Close();

                memoryStream.Close();

                // The return happens inside both using blocks, which still dispose the streams on
                // the way out. The returned array is independent of them.
                return buf;

            }
        }
    }

    /// <summary>
    /// AES解密算法
    /// </summary>
    /// <param name="inputdata">输入字符串</param>
    /// <param name="strKey">密钥</param>
    /// <returns></returns>
    public static byte[] AESDecrypt(byte[] inputdata, byte[] iv, string strKey)
    {
        // The same cipher defaults and key derivation as AESEncrypt apply. To get the plaintext
        // back, the caller must pass the same strKey and the same 16-byte iv that were used to
        // encrypt, and the same length rules for both apply here.
        SymmetricAlgorithm asymmetricKey = Rijndael.Create();

        asymmetricKey.Key = Encoding.UTF8.GetBytes(strKey.Substring(0, 32));

        // In CBC mode, a wrong IV with the right key garbles only the first 16 bytes of the
        // plaintext and raises no exception. The blocks after it still decrypt correctly.
        asymmetricKey.IV = iv;

        // The output buffer is sized to the ciphertext, not the plaintext. Padding makes plaintext
        // shorter, so the buffer is cut to the bytes actually decrypted. Example: 32 ciphertext
        // bytes holding 20 plaintext bytes return those 20 bytes.
        byte[] burferTemp = new byte[inputdata.Length];

        // The memory stream wraps the ciphertext array as given. Each Read on the CryptoStream
        // pulls bytes from it and decrypts them.
        using (var msDecrypt = new MemoryStream(inputdata))
        {
            // A wrong key, altered bytes, or a ciphertext length that is not a multiple of 16
            // usually surfaces as a CryptographicException from Read, when the padding of the last
            // block is checked.
            using (var csDecrypt = new CryptoStream(msDecrypt, asymmetricKey.CreateDecryptor(), CryptoStreamMode.Read))
            {
                // A Read may return fewer bytes than asked, so reading goes on until it returns 0.
                int count = 0, read;
                while ((read = csDecrypt.Read(burferTemp, count, burferTemp.Length - count)) > 0)
                    count += read;
                // After the resize the array holds exactly count bytes. A ciphertext that decrypts
                // to no data leaves count at 0 and yields an empty array.
                Array.Resize(ref burferTemp, count);

                csDecrypt.Close();

                msDecrypt.Close();
            }

        }

        return burferTemp;
    }

    /// <summary>
    /// Writes instance in protobuf-net format and returns only the bytes written. Every request
    /// builder below sends its payload through here, so each parameter value they store is a byte
    /// array in that format, tied to the type named in the call.
    /// </summary>
    public static byte[] Serialize<T>(T instance)
    {
        byte[] data = null;
        using (MemoryStream stream = new MemoryStream())
        {
            // Once Serialize returns, Position sits at the end of the written data, so it equals
            // the byte count used to size the result on the next line.
            ProtoBuf.Serializer.Serialize<T>(stream, instance);
            data = new byte[stream.Position];
            // GetBuffer returns the stream's whole internal array, which is usually larger than
            // the data written, so only the first Position bytes are copied. For example, 12 bytes
            // written into a 256-byte buffer yield a 12-byte result.
            byte[] streambuffer = stream.GetBuffer();
            Array.Copy(streambuffer, data, data.Length);
        }
        return data;
    }

    /// <summary>
    /// Reverses Serialize: reads one T from bytes in protobuf-net format. The T given here must
    /// match the type that was serialized for the fields to line up.
    /// </summary>
    public static T Deserialize<T>(byte[] bytes)
    {
        // A null or empty array returns default(T) without calling protobuf-net. That is null for
        // class types and 0 for int.
        if (bytes == null || bytes.Length == 0)
            return default(T);
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            // The value is returned from inside the using block, and the stream is disposed only
            // after Deserialize has finished reading.
            return ProtoBuf.Serializer.Deserialize<T>(stream);
        }
    } 

	/// <summary>
	/// 创建新帐号
	/// </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public static OperationRequest CreateNewUser(Components.Entities.Users user)
	{
        OperationRequest operation = new OperationRequest();
        // Convert.ToByte reads the enum member's numeric value. It throws OverflowException for
        // any value above 255 or below 0, so every GameCmdEnums member used in these builders must
        // fit in a byte.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CreateNewUser);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        // The payload is stored under the code byte itself, not under a ParameterKeyEnum key, and
        // every builder in this class uses that layout. The dictionary is new on each call, so two
        // requests never share parameters.
        parameter.Add(operation.OperationCode, Operations.Serialize<Users>(user));        
        operation.Parameters = parameter;
        // Nothing is cached: each call gives the caller a new request it can change or send as it
        // likes.
        return operation;
	}

	/// <summary>
	/// создать нового карактера
	/// </summary>
	/// <returns>The new charactor.</returns>
	/// <param name="hum">Hum.</param>
	public static OperationRequest CreateNewCharactor(Components.Entities.HumInfo hum)
	{
        OperationRequest operation = new OperationRequest();
        // The method is CreateNewCharactor, but the code sent is CreateNewHum. The payload is the
        // whole HumInfo object.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CreateNewHum);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumInfo>(hum));
        operation.Parameters = parameter;
        return operation;
	}

	/// <summary>
	/// смена иммя нового карактера
	/// </summary>
	/// <returns>The new charactor name.</returns>
	/// <param name="newName">New name.</param>
	public static OperationRequest ChangeNewCharactorName(Components.Entities.HumDataIndex newName)
	{
        OperationRequest operation = new OperationRequest();
        // The new name is not sent as a bare string. It travels inside a whole HumDataIndex under
        // code ChangeCharName, so every serialized field of that object goes along with it.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ChangeCharName);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(newName));
        operation.Parameters = parameter;
        return operation;
	}


	/// <summary>
	/// 登录
	/// </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public static OperationRequest UserLogin(Components.Entities.Users user)
	{
        OperationRequest operation = new OperationRequest();
        // Uses the same Users payload as CreateNewUser, so for one user object the two requests
        // carry identical parameter bytes. Only the Login code byte tells them apart.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.Login);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Users>(user));        
        operation.Parameters = parameter;

        return operation;
	}

	/// <summary>
	/// 游客登录
	/// </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public static OperationRequest GuestUserLogin(Components.Entities.Users user)
	{
        OperationRequest operation = new OperationRequest();
		// Also carries a Users payload. The GuestUserLogin code byte alone separates it from
		// UserLogin.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GuestUserLogin);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Users>(user));        
        operation.Parameters = parameter;

        return operation;
	}


	/// <summary>
	/// The version string is serialized on its own under code GetVersion. The method name and the
	/// code name differ.
	/// </summary>
	public static OperationRequest CheckVerson(string version)
	{
		OperationRequest operation = new OperationRequest();
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetVersion);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<string>(version));
		operation.Parameters = parameter;

		return operation;

	}


    /// <summary>
    /// Запрос имени пользователя
    /// </summary>
    /// <param name="userName"></param>
    /// <returns></returns>
    public static OperationRequest BroadCoastUserLogin(string userName)
    {
        OperationRequest operation = new OperationRequest();
        // Despite the method's name, this sends code GetUserName, with the userName string as its
        // only payload.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetUserName);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>(userName));
        operation.Parameters = parameter;

        return operation;
    }


	/// <summary>
	/// Получить список персонажей
	/// </summary>
	/// <param name="user"></param>
	/// <returns></returns>
	public static OperationRequest GetUserHumInfoList(Users user)
	{
		OperationRequest operation = new OperationRequest();
		// Sends the whole Users object under GetUserHumInfoList. This method only builds the
		// request; it does not read any reply.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetUserHumInfoList);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<Users>(user));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Получить информацию персонажа
	/// </summary>
	/// <param name="hum"></param>
	/// <returns></returns>
	public static OperationRequest GetUserLoginHumData(HumInfo hum)
	{
		OperationRequest operation = new OperationRequest();
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetUserLoginHumData);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumInfo>(hum));
		// Adds a second parameter: the Userid of the shared GameSettings.User, added directly
		// without going through Serialize. GameSettings.User must be non-null, or this line throws
		// NullReferenceException. ParameterKeyEnum.UserID must also differ from the
		// GetUserLoginHumData code byte, or Dictionary.Add throws ArgumentException for the
		// duplicate key.
		parameter.Add((byte)ParameterKeyEnum.UserID, GameSettings.User.Userid);
		operation.Parameters = parameter;

		return operation;
	}

    /// <summary>
    /// 获取单个角色英雄主数据
    /// </summary>
    /// <param name="hum"></param>
    /// <returns></returns>
    public static OperationRequest GetUserHumData(HumInfo hum)
    {
        OperationRequest operation = new OperationRequest();
        // Unlike GetUserLoginHumData, this sends only the HumInfo and adds no user id parameter.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetUserHumData);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumInfo>(hum));
        operation.Parameters = parameter;

        return operation;
    }


    /// <summary>
    /// Получить личную информацию игрока
    /// </summary>
    /// <param name="userId"></param>
    /// <returns></returns>
    public static OperationRequest GetUserData(int userId)
    {
        OperationRequest operation = new OperationRequest();
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetUserData);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        // An int payload also goes through protobuf-net, so the stored value is a byte array, not
        // a boxed int. Every int and string payload in the builders below is stored the same way.
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(userId));
        operation.Parameters = parameter;

        return operation;
    }

	/// <summary>
	/// 查看其他玩家主界面信息
	/// </summary>
	/// <param name="hum"></param>
	/// <returns></returns>
	public static OperationRequest GetOtherUserHumData(HumInfo hum)
	{
		OperationRequest operation = new OperationRequest();
		// Same HumInfo payload as GetUserHumData. Only the GetOtherUserHumData code byte differs.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetOtherUserHumData);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumInfo>(hum));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Получить информацию о сумка
	/// </summary>
	/// <param name="hum"></param>
	/// <returns></returns>
	public static OperationRequest GetUserPackageInfo(HumDataIndex hum)
	{
		OperationRequest operation = new OperationRequest();
		// The method is GetUserPackageInfo, but the code sent is GetHumPackageInfo. The payload is
		// a HumDataIndex rather than the HumInfo used by GetUserHumData.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetHumPackageInfo);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(hum));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Получить информацию о складе
	/// </summary>
	/// <param name="UserID"></param>
	/// <returns></returns>
	public static OperationRequest GetUserStoreInfo(int UserID)
	{
		OperationRequest operation = new OperationRequest();
		// Sends code GetHumStoreInfo with the UserID int the caller passes. PutItemInStore, by
		// contrast, takes the user id from GameSettings.User rather than from an argument.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetHumStoreInfo);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<int>(UserID));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Получить информацию о магазине
	/// </summary>
	/// <param name="stdMode"></param>
	/// <returns></returns>
	public static OperationRequest GetShopInfo(int stdMode)
	{
		OperationRequest operation = new OperationRequest();
		// stdMode is sent under code GetShopItems with no range check in this method, so any int,
		// negative ones included, is serialized and sent.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetShopItems);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<int>(stdMode));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Получить информацию об одежде персонажа
	/// </summary>
	/// <param name="hum"></param>
	/// <returns></returns>
	public static OperationRequest GetUserDressInfo(HumDataIndex hum)
	{
		OperationRequest operation = new OperationRequest();
		// A HumDataIndex goes under GetHumDressInfo. GetOtherUserDressInfo and
		// GetJJCOtherUserDressInfo build the same payload and differ only in the code byte.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetHumDressInfo);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(hum));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Получить информацию об одежде другого персонажа
	/// </summary>
	/// <param name="hum"></param>
	/// <returns></returns>
	public static OperationRequest GetOtherUserDressInfo(HumDataIndex hum)
	{
		OperationRequest operation = new OperationRequest();
		// Only the GetOtherHumDressInfo code byte separates this request from GetUserDressInfo.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetOtherHumDressInfo);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(hum));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Использовать оборудование
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static OperationRequest UseItem(HumItems item)
	{
		OperationRequest operation = new OperationRequest();
		// The whole HumItems object goes under code UseItem. Ten other builders send HumItems
		// under their own codes, so when tracing one of them, the code byte matters more than the
		// payload type.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.UseItem);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
		operation.Parameters = parameter;

		return operation;
	}

    /// <summary>
    /// Продать предмет
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static OperationRequest SoldItem(HumItems item)
    {

        OperationRequest operation = new OperationRequest();
        // The method is SoldItem, but the code sent is SellItem. The HumItems payload is
        // serialized exactly as in UseItem.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.SellItem);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
        operation.Parameters = parameter;

        return operation;
    }

	/// <summary>
	/// Положить в склад
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static OperationRequest PutItemInStore(HumItems item)
	{
		OperationRequest operation = new OperationRequest();
		operation.OperationCode = Convert.ToByte(GameCmdEnums.PutInStore);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
		// Like GetUserLoginHumData, this adds GameSettings.User.Userid under
		// ParameterKeyEnum.UserID. The shared user must be set, and that key must differ from the
		// PutInStore code byte, or the call throws.
		parameter.Add((byte)ParameterKeyEnum.UserID, GameSettings.User.Userid);
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Забрать из склада
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static OperationRequest PutItemOutStore(HumItems item)
	{
		OperationRequest operation = new OperationRequest();
		operation.OperationCode = Convert.ToByte(GameCmdEnums.PutOutStore);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
		// Mirrors PutItemInStore with code PutOutStore. The user id comes from GameSettings.User
		// at the moment this method runs, not from the item.
		parameter.Add((byte)ParameterKeyEnum.UserID, GameSettings.User.Userid);
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Купить оборудование
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static OperationRequest BuyItemInShop(HumItems item)
	{
		OperationRequest operation = new OperationRequest();
		// Unlike the store builders, no user id is added here. The HumItems is the only parameter
		// under BuyItemInShop.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.BuyItemInShop);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Одеть предмет
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static OperationRequest DressItem(HumItems item)
	{
		OperationRequest operation = new OperationRequest();
		// The HumItems goes under DressItem. DressOutItem below sends the same payload shape with
		// its own code.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.DressItem);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Снять вооружения
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	public static OperationRequest DressOutItem(HumItems item)
	{
		OperationRequest operation = new OperationRequest();
		// Same HumItems layout as DressItem. A caller moving between putting on and taking off an
		// item changes only which code byte is sent.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.DressOutItem);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// 挖矿
	/// </summary>
	/// <param name="hum"></param>
	/// <returns></returns>
	public static OperationRequest DigMineral(HumDataIndex hum)
	{
		OperationRequest operation = new OperationRequest();
		// A HumDataIndex under code DigMineral is the only parameter attached.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.DigMineral);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(hum));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Получить список карт
	/// </summary>
	/// <param name="map"></param>
	/// <returns></returns>
	public static OperationRequest GetMapList(Map map)
	{
		OperationRequest operation = new OperationRequest();
		// The Map argument is serialized whole under GetMapList, so all of its protobuf-net fields
		// are sent, not just an id.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetMapList);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<Map>(map));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Получить  монстра на карту
	/// </summary>
	/// <param name="map"></param>
	/// <returns></returns>
	public static OperationRequest GetMonsterInMap(MonsterInMap map)
	{
		OperationRequest operation = new OperationRequest();
		// The parameter is named map, but its type is MonsterInMap. That object is serialized
		// under code GetMonsterInMap.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetMonsterInMap);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<MonsterInMap>(map));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Сражение с монстром
	/// </summary>
	/// <param name="hfm"></param>
	/// <returns></returns>
	public static OperationRequest FightWithMonster(HumFightMonster hfm)
	{
		OperationRequest operation = new OperationRequest();
		// A HumFightMonster goes under FightWithMonster. FightWithMonsterIOS, TowerQuickFight and
		// four Check…FightResult builders send the same type under their own codes.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.FightWithMonster);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumFightMonster>(hfm));
		operation.Parameters = parameter;
		return operation;
	}

    /// <summary>
    /// ios版本Сражение с монстром
    /// </summary>
    /// <param name="hfm"></param>
    /// <returns></returns>
    public static OperationRequest FightWithMonsterIOS(HumFightMonster hfm)
    {
        OperationRequest operation = new OperationRequest();
        // Identical to FightWithMonster except for the FightWithMonsterIOS code. Nothing in this
        // class chooses between the two, so the caller must pick one.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.FightWithMonsterIOS);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumFightMonster>(hfm));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// Сражение с персонажем
    /// </summary>
    /// <param name="hfm"></param>
    /// <returns></returns>
    public static OperationRequest FightWithHum(HumFightHum hfm)
	{
		OperationRequest operation = new OperationRequest();
		// A HumFightHum goes under FightWithHum. CheckJJCFightResult sends the same type under its
		// own code.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.FightWithHum);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumFightHum>(hfm));
		operation.Parameters = parameter;
		return operation;
	}

	/// <summary>
	/// Получить информацию о главном уровнене
	/// </summary>
	/// <returns></returns>
	public static OperationRequest GetTopLevelHumData()
	{
		OperationRequest operation = new OperationRequest();
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetTopLevelHumData);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		// The payload is always the integer 10, serialized like any other int. Callers have no way
		// to pass a different value.
		parameter.Add(operation.OperationCode, Operations.Serialize<int>(10));
		operation.Parameters = parameter;

		return operation;
	}

	/// <summary>
	/// Получить рейтинг арены
	/// </summary>
	/// <returns></returns>
	public static OperationRequest GetTopJJCHumData(int humDataIdx)
	{
		OperationRequest operation = new OperationRequest();
		// The int argument is sent as given under GetTopJJCHumData, unlike GetTopLevelHumData,
		// whose value is fixed.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetTopJJCHumData);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<int>(humDataIdx));
		operation.Parameters = parameter;

		return operation;
	}

    /// <summary>
    /// 获取技能列表
    /// </summary>
    /// <returns></returns>
    public static OperationRequest GetSkillList(HumDataIndex humDataIdx)
    {
        OperationRequest operation = new OperationRequest();
        // A HumDataIndex goes under GetSkillList. This method builds only the request; the list
        // itself is not handled here.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetSkillList);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(humDataIdx));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 设置主动技能
    /// </summary>
    /// <returns></returns>
    public static OperationRequest UseSkill(HumMagicIndex humMagicIdx)
    {
        OperationRequest operation = new OperationRequest();
        // Takes a HumMagicIndex under code UseSkill. UseMagicSkill below sends the same type under
        // a different code.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.UseSkill);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumMagicIndex>(humMagicIdx));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 获取系统消息
    /// </summary>
    /// <returns></returns>
    public static OperationRequest GetSystemMassage()
    {
        OperationRequest operation = new OperationRequest();
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetBroadCastMassage);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        // No caller data is needed, so the one-character string "." is serialized under the code
        // key. GetGuildList, GetTeamList, GetServerList, GetShabakeSignList and GetShabakeCity
        // send the same string.
        parameter.Add(operation.OperationCode, Operations.Serialize<string>("."));
        operation.Parameters = parameter;
        return operation;
	}

	/// <summary>
	/// Автомат Продать предмет
	/// </summary>
	/// <param name="humDataIdx"></param>
	/// <returns></returns>
	public static OperationRequest AutoSellItems(HumDataIndex humDataIdx)
	{

		OperationRequest operation = new OperationRequest();
		// The method is AutoSellItems, but the code sent is ClearPacage. The HumDataIndex is the
		// only parameter.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.ClearPacage);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(humDataIdx));
		operation.Parameters = parameter;

		return operation;
	}

    /// <summary>
    /// 回复心跳包
    /// </summary>
    /// <param name="humDataIdx"></param>
    /// <returns></returns>
    public static OperationRequest AswerAlive(HumDataIndex humDataIdx)
    {
        OperationRequest operation = new OperationRequest();
        // Builds a request with code AswerAlive and a HumDataIndex payload. When it is sent, and
        // how often, is left to the caller.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.AswerAlive);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(humDataIdx));
        operation.Parameters = parameter;

        return operation;
    }

	/// <summary>
	/// 自动战斗
	/// </summary>
	/// <param name="autoFight"></param>
	/// <returns></returns>
	public static OperationRequest AutoFight(AutoFight autoFight)
	{
		OperationRequest operation = new OperationRequest();
		// The AutoFight object, whose type has the same name as this method, is serialized whole
		// under code AutoFight.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.AutoFight);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<AutoFight>(autoFight));
		operation.Parameters = parameter;

		return operation;

	}

	/// <summary>
	/// 获取自动战斗奖励结果
	/// </summary>
	/// <param name="sChrName"></param>
	/// <returns></returns>
	public static OperationRequest GetAutoFightResult(string sChrName)
	{
		OperationRequest operation = new OperationRequest();
		// sChrName is passed unchanged to Serialize under code GetAutoFightResult. No trimming or
		// check happens here.
		operation.OperationCode = Convert.ToByte(GameCmdEnums.GetAutoFightResult);
		Dictionary<byte, object> parameter = new Dictionary<byte, object>();
		parameter.Add(operation.OperationCode, Operations.Serialize<string>(sChrName));
		operation.Parameters = parameter;

		return operation;
	}
     
    /// <summary>
    /// 保存丢弃设置
    /// </summary>
    /// <param name="settings"></param>
    /// <returns></returns>
    public static OperationRequest SaveItemClearSettings(ItemClearSettings settings)
    {
        OperationRequest operation = new OperationRequest();
        // The code is SaveItemsClearSettings, and the whole ItemClearSettings object is sent, so
        // every serialized field is included each time, not only the changed ones.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.SaveItemsClearSettings);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<ItemClearSettings>(settings));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 制作物品
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static OperationRequest MakeItem(HumItems item)
    {
        OperationRequest operation = new OperationRequest();
        // Same HumItems layout as UseItem. Only the MakeItem code differs.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.MakeItem);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 改变物品幸运
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static OperationRequest ChangeLuckItem(HumItems item)
    {
        OperationRequest operation = new OperationRequest();
        // HumItems under code ChangeLuckItem. It is built exactly like MakeItem and PowerEquipItem
        // apart from the code byte.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ChangeLuckItem);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// The CDK object is serialized under code CheckCDK. CheckIAP below sends the same CDK type, so
    /// the code byte alone separates the two.
    /// </summary>
    public static OperationRequest CheckCDK(CDK cdk)
    {
        OperationRequest operation = new OperationRequest();
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CheckCDK);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<CDK>(cdk));
        operation.Parameters = parameter;

        return operation;
    }
	
	/// <summary>
	/// Same CDK payload as CheckCDK, sent under the CheckIAP code.
	/// </summary>
	public static OperationRequest CheckIAP(CDK cdk)
    {
        OperationRequest operation = new OperationRequest();
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CheckIAP);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<CDK>(cdk));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 查询拍卖物品
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static OperationRequest GetSaleList(SaleType type)
    {
        OperationRequest operation = new OperationRequest();
        // The SaleType value is serialized under GetSaleList as its only parameter.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetSaleList);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<SaleType>(type));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 放置拍卖物品
    /// </summary>
    /// <param name="sale"></param>
    /// <returns></returns>
    public static OperationRequest PutItemInSale(Sale sale)
    {
        OperationRequest operation = new OperationRequest();
        // The method is PutItemInSale, but the code sent is PutInSale. BuySaleItem and
        // CancleSaleItem send the same Sale type under their own codes.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.PutInSale);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Sale>(sale));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 购买拍卖物品
    /// </summary>
    /// <param name="sale"></param>
    /// <returns></returns>
    public static OperationRequest BuySaleItem(Sale sale)
    {
        OperationRequest operation = new OperationRequest();
        // Same Sale payload as PutItemInSale, sent under code BuySaleItem.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.BuySaleItem);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Sale>(sale));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 查询拍卖列表条数
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static OperationRequest GetSaleListTotalCount(int type)
    {
        OperationRequest operation = new OperationRequest();
        // Two overloads share this method name, and the declared type of the argument decides
        // which one runs. An int argument lands here and sends code GetSaleTotalCount with an int
        // payload.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetSaleTotalCount);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(type));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 查询拍卖列表条数New
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static OperationRequest GetSaleListTotalCount(SaleType type)
    {
        OperationRequest operation = new OperationRequest();
        // A SaleType argument selects this overload, which sends code GetSaleTotalCountNew with a
        // SaleType payload instead of an int.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetSaleTotalCountNew);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<SaleType>(type));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 更新密码
    /// </summary>
    /// <param name="user"></param>
    /// <returns></returns>
    public static OperationRequest ChangeUserPwd(Components.Entities.Users user)
    {
        OperationRequest operation = new OperationRequest();
        // The Users object is sent under code ChangePwd, serialized the same way as in UserLogin.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ChangePwd);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Users>(user));
        operation.Parameters = parameter;

        return operation;
    }


    /// <summary>
    /// 取消拍卖物品
    /// </summary>
    /// <param name="sale"></param>
    /// <returns></returns>
    public static OperationRequest CancleSaleItem(Sale sale)
    {
        OperationRequest operation = new OperationRequest();
        // Same Sale payload as BuySaleItem, sent under code CancleSaleItem.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CancleSaleItem);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Sale>(sale));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 主界面签到
    /// </summary>
    /// <param name="humSign"></param>
    /// <returns></returns>
    public static OperationRequest HumSign(HumSign humSign)
    {
        OperationRequest operation = new OperationRequest();
        // The HumSign object, whose type has the same name as this method, is serialized under
        // code HumSign.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.HumSign);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumSign>(humSign));
        operation.Parameters = parameter;

        return operation;
    }


    /// <summary>
    /// 制作飞行器
    /// </summary>
    /// <param name="makeFly"></param>
    /// <returns></returns>
    public static OperationRequest MakeFly(MakeFly makeFly)
    {
        OperationRequest operation = new OperationRequest();
        // The MakeFly object is serialized whole under code MakeFly.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.MakeFly);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<MakeFly>(makeFly));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 制作装备（头、胸、脚）
    /// </summary>
    /// <param name="humDataIndx"></param>
    /// <returns></returns>
    public static OperationRequest MakeEquip(int humDataIndx)
    {
        OperationRequest operation = new OperationRequest();
        // Takes an int rather than an object. MakeBook, MakeSpecial and MakeSpecialUp have the
        // same shape, each with its own code.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.MakeEquip);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(humDataIndx));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 制作佐助
    /// </summary>
    /// <param name="humDataIndx"></param>
    /// <returns></returns>
    public static OperationRequest MakeBook(int humDataIndx)
    {
        OperationRequest operation = new OperationRequest();
        // Built like MakeEquip: the int is sent under code MakeBook.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.MakeBook);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(humDataIndx));
        operation.Parameters = parameter;

        return operation;
    }



    /// <summary>
    /// 强化装备
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static OperationRequest PowerEquipItem(HumItems item)
    {
        OperationRequest operation = new OperationRequest();
        // HumItems under code PowerEquipItem, laid out as in UseItem.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.PowerEquipItem);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 进入翻牌 闯塔
    /// </summary>
    /// <param name="tower"></param>
    /// <returns></returns>
    public static OperationRequest EnterTower(Components.Entities.Tower tower)
    {
        OperationRequest operation = new OperationRequest();
        // A Tower object is serialized under EnterTower. EnterGuildTower takes a GuildTower
        // instead.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.EnterTower);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Tower>(tower));
        operation.Parameters = parameter;

        return operation;

    }

    /// <summary>
    ///  快速翻牌战斗
    /// </summary>
    /// <param name="hfm"></param>
    /// <returns></returns>
    public static OperationRequest TowerQuickFight(HumFightMonster hfm)
    {
        OperationRequest operation = new OperationRequest();
        // The method is TowerQuickFight, but the code sent is QuickTowerFight, with a
        // HumFightMonster payload.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.QuickTowerFight);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumFightMonster>(hfm));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 聊天广播
    /// </summary>
    /// <param name="speak"></param>
    /// <returns></returns>
    public static OperationRequest SpeakBroadCast(Components.Entities.Speak speak)
    {
        OperationRequest operation = new OperationRequest();
        // Speak is written with its full namespace here. It is the same Components.Entities type
        // that the using directive brings in.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.SpeakBroadCast);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Components.Entities.Speak>(speak));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 支付记录
    /// </summary>
    /// <param name="iapLog"></param>
    /// <returns></returns>
    public static OperationRequest CreateIAPlog(Components.Entities.IAPLog iapLog)
    {
        OperationRequest operation = new OperationRequest();
        // An IAPLog goes under CreateIAPLog. CreateWeixinPaylog sends the same type under another
        // code.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CreateIAPLog);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Components.Entities.IAPLog>(iapLog));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 微信支付记录
    /// </summary>
    /// <param name="iapLog"></param>
    /// <returns></returns>
    public static OperationRequest CreateWeixinPaylog(Components.Entities.IAPLog iapLog)
    {
        OperationRequest operation = new OperationRequest();
        // Same IAPLog payload as CreateIAPlog. Only the CreateWeixinPayLog code byte differs.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CreateWeixinPayLog);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Components.Entities.IAPLog>(iapLog));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 创建行会
    /// </summary>
    /// <param name="guild"></param>
    /// <returns></returns>
    public static OperationRequest CreateNewGuild(Guild guild)
    {
        OperationRequest operation = new OperationRequest();
        // The Guild object is serialized whole under code CreateNewGuild.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CreateNewGuild);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Guild>(guild));
        operation.Parameters = parameter;

        return operation;
    }
    /// <summary>
    /// 获取行会列表
    /// </summary>
    /// <returns></returns>
    public static OperationRequest GetGuildList()
    {
        OperationRequest operation = new OperationRequest();
        // The method is GetGuildList, but the code sent is ShowGuildList. The payload is the fixed
        // string ".", as in GetSystemMassage.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ShowGuildList);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>("."));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 获取行会成员列表
    /// </summary>
    /// <returns></returns>
    public static OperationRequest GetGuildPersonList(int guildId)
    {
        OperationRequest operation = new OperationRequest();
        // guildId is sent as an int under GetGuildPersonList. GetGuildPersonListByPersonName asks
        // with a name string instead.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetGuildPersonList);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(guildId));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 通过英雄名称获取行会成员列表
    /// </summary>
    /// <param name="scharName"></param>
    /// <returns></returns>
    public static OperationRequest GetGuildPersonListByPersonName(string scharName)
    {
        OperationRequest operation = new OperationRequest();
        // scharName is sent as a string under code GetGuildPersonListByPersonName.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetGuildPersonListByPersonName);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>(scharName));
        operation.Parameters = parameter;

        return operation;
    }


    /// <summary>
    /// 获取申请列表
    /// </summary>
    /// <param name="guildMaster"></param>
    /// <returns></returns>
    public static OperationRequest GetGuildApplyList(string guildMaster)
    {
        OperationRequest operation = new OperationRequest();
        // Sends code ShowGuildApplyList, with the guildMaster string as its only payload.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ShowGuildApplyList);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>(guildMaster));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 申请加入一个行会
    /// </summary>
    /// <param name="guildApp"></param>
    /// <returns></returns>
    public static OperationRequest ApplyJionAGuild(GuildApplication guildApp)
    {
        OperationRequest operation = new OperationRequest();
        // The method is ApplyJionAGuild, but the code sent is ApplyJoinAGuild. GuildApplyOperation
        // and RealseGuild send the same GuildApplication type.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ApplyJoinAGuild);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<GuildApplication>(guildApp));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 行会长 同意 驳回申请操作
    /// </summary>
    /// <param name="guildApp"></param>
    /// <returns></returns>
    public static OperationRequest GuildApplyOperation(GuildApplication guildApp)
    {
        OperationRequest operation = new OperationRequest();
        // The code is always AllowGuildApply, whatever the GuildApplication holds. Any choice
        // between agreeing and rejecting is carried inside the object, not in the code byte.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.AllowGuildApply);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<GuildApplication>(guildApp));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 管理员操作成员
    /// </summary>
    /// <param name="guildPerson"></param>
    /// <returns></returns>
    public static OperationRequest GuildPersonDelete(GuildPerson guildPerson)
    {
        OperationRequest operation = new OperationRequest();
        // A GuildPerson goes under GuildPersonDelete. GuildPersonCancle and both donation builders
        // send the same type.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GuildPersonDelete);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<GuildPerson>(guildPerson));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 操作成员
    /// </summary>
    /// <param name="guildPerson"></param>
    /// <returns></returns>
    public static OperationRequest GuildPersonCancle(GuildPerson guildPerson)
    {
        OperationRequest operation = new OperationRequest();
        // Same GuildPerson payload as GuildPersonDelete, sent under code GuildPersonCancle.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GuildPersonCancle);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<GuildPerson>(guildPerson));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 行会捐献银两
    /// </summary>
    /// <param name="guildPerson"></param>
    /// <returns></returns>
    public static OperationRequest GuildDotationByGold(GuildPerson guildPerson)
    {
        OperationRequest operation = new OperationRequest();
        // The method is GuildDotationByGold, but the code sent is GuildDonateWithGold.
        // GuildDotationByDiamond differs only in its code.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GuildDonateWithGold);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<GuildPerson>(guildPerson));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 行会捐献元宝
    /// </summary>
    /// <param name="guildPerson"></param>
    /// <returns></returns>
    public static OperationRequest GuildDotationByDiamond(GuildPerson guildPerson)
    {
        OperationRequest operation = new OperationRequest();
        // Same GuildPerson payload as GuildDotationByGold, sent under code GuildDonateWithDiamond.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GuildDonateWithDiamond);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<GuildPerson>(guildPerson));
        operation.Parameters = parameter;

        return operation;
    }


    /// <summary>
    /// 提升技能修炼点数
    /// </summary>
    /// <param name="humMagic"></param>
    /// <returns></returns>
    public static OperationRequest UpdateHumMagicTrainPoint(List<HumMagic> humMagic)
    {
        OperationRequest operation = new OperationRequest();
        operation.OperationCode = Convert.ToByte(GameCmdEnums.UpdateHumMagicTrainPoint);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        // The whole List<HumMagic> is serialized as a single value under one key, rather than as
        // one parameter per entry.
        parameter.Add(operation.OperationCode, Operations.Serialize<List<HumMagic>>(humMagic));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 被动技能使用
    /// </summary>
    /// <param name="humIdx"></param>
    /// <returns></returns>
    public static OperationRequest UseMagicSkill(HumMagicIndex humIdx)
    {
        OperationRequest operation = new OperationRequest();
        // Same HumMagicIndex payload as UseSkill, but sent under code UseMagicSkill.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.UseMagicSkill);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumMagicIndex>(humIdx));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// Sends a HumFightMonster under code CheckFightResult, built the same way as FightWithMonster.
    /// </summary>
    public static OperationRequest CheckFightResult(HumFightMonster hfm)
    {
        OperationRequest operation = new OperationRequest();
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CheckFightResult);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumFightMonster>(hfm));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 闯塔结果
    /// </summary>
    /// <param name="hfm"></param>
    /// <returns></returns>
    public static OperationRequest CheckTowerFightResult(HumFightMonster hfm)
    {
        OperationRequest operation = new OperationRequest();
        // HumFightMonster under code CheckTowerFightResult. Only the code separates it from
        // CheckFightResult.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CheckTowerFightResult);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumFightMonster>(hfm));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 开始摇奖
    /// </summary>
    /// <returns></returns>
    public static OperationRequest StartDraw(int humIdx)
    {
        OperationRequest operation = new OperationRequest();
        // humIdx is serialized as an int under code StartDraw.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.StartDraw);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(humIdx));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 进入行会闯塔
    /// </summary>
    public static OperationRequest EnterGuildTower(GuildTower tower)
    {

        OperationRequest operation = new OperationRequest();
        // The GuildTower object goes under EnterGuildTower, in parallel with EnterTower and its
        // Tower payload.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.EnterGuildTower);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<GuildTower>(tower));
        operation.Parameters = parameter;

        return operation;
    }


    /// <summary>
    /// 移除会员会长
    /// </summary>
    /// <param name="guildApp"></param>
    /// <returns></returns>
    public static OperationRequest RealseGuild(GuildApplication guildApp)
    {
        OperationRequest operation = new OperationRequest();
        // The method is RealseGuild, and a GuildApplication is sent under code RealseGuild.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.RealseGuild);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<GuildApplication>(guildApp));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 挑战世界boss
    /// </summary>
    /// <param name="wordBoss"></param>
    /// <returns></returns>
    public static OperationRequest FightWithWorldBoss(WordBoss wordBoss)
    {
        OperationRequest operation = new OperationRequest();
        // The method is FightWithWorldBoss, but the code sent is FightWordBoss, with a WordBoss
        // object as payload.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.FightWordBoss);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<WordBoss>(wordBoss));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// Получить информацию об одежде другого персонажа для арены
    /// </summary>
    /// <param name="hum"></param>
    /// <returns></returns>
    public static OperationRequest GetJJCOtherUserDressInfo(HumDataIndex hum)
    {
        OperationRequest operation = new OperationRequest();
        // Same HumDataIndex payload as GetOtherUserDressInfo, sent under code
        // GetJJCOtherDressInfo.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetJJCOtherDressInfo);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(hum));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 得到其他英雄已使用的技能列表
    /// </summary>
    /// <param name="hum"></param>
    /// <returns></returns>
    public static OperationRequest GetJJCOtherMagicListInUse(HumDataIndex hum)
    {
        OperationRequest operation = new OperationRequest();
        // The method is GetJJCOtherMagicListInUse, but the code sent is GetOtherMagicListInUse,
        // with a HumDataIndex payload.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetOtherMagicListInUse);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(hum));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 主界面查看信息 для арены
    /// </summary>
    /// <param name="schrName"></param>
    /// <returns></returns>
    public static OperationRequest GetJJCOtherHumData(string schrName)
    {
        OperationRequest operation = new OperationRequest();
        // schrName is sent as a string under code GetJJCOtherHumDataInfo. GetOtherUserHumData
        // takes a HumInfo instead.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetJJCOtherHumDataInfo);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>(schrName));
        operation.Parameters = parameter;

        return operation;
    }



    /// <summary>
    /// 竞技结果
    /// </summary>
    /// <param name="hfh"></param>
    /// <returns></returns>
    public static OperationRequest CheckJJCFightResult(HumFightHum hfh)
    {
        OperationRequest operation = new OperationRequest();
        // A HumFightHum goes under CheckJJCFightResult, the same type as FightWithHum.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CheckJJCFightResult);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumFightHum>(hfh));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 一键丢弃物品
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static OperationRequest ClearItem(HumItems item)
    {
        OperationRequest operation = new OperationRequest();
        // HumItems under code ClearItem, laid out as in UseItem.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ClearItem);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumItems>(item));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 获取队列列表
    /// </summary>
    public static OperationRequest GetTeamList()
    {

        OperationRequest operation = new OperationRequest();
        // No caller data is taken; the fixed string "." goes under code GetTeamList.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetTeamList);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>("."));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 创建队伍
    /// </summary>
    public static OperationRequest CreateTeam(Team team)
    {
        OperationRequest operation = new OperationRequest();
        // The Team object goes under CreateTeam. JoinTeam, LeaveTeam and
        // GetLastTeamTowerMonsterName send the same type.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CreateTeam);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Team>(team));
        operation.Parameters = parameter;

        return operation;
    }


    /// <summary>
    /// 加入队伍
    /// </summary>
    public static OperationRequest JoinTeam(Team team)
    {
        OperationRequest operation = new OperationRequest();
        // Same Team payload as CreateTeam, sent under code JoinTeam.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.JoinTeam);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Team>(team));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 离队
    /// </summary>
    public static OperationRequest LeaveTeam(Team team)
    {
        OperationRequest operation = new OperationRequest();
        // Same Team payload as JoinTeam. Only the LeaveTeam code byte differs.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.LeaveTeam);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Team>(team));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 获取人物队伍信息
    /// </summary>
    public static OperationRequest GetHumTeamInfo(string schrName)
    {
        OperationRequest operation = new OperationRequest();
        // schrName is sent as a string under code GetHumTeamInfo.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetHumTeamInfo);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>(schrName));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 获取队伍翻牌到达层数
    /// </summary>
    public static OperationRequest GetLastTeamTowerMonsterName(Team team)
    {
        OperationRequest operation = new OperationRequest();
        // A Team object goes under code GetLastTeamTowerMonsterName.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetLastTeamTowerMonsterName);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<Team>(team));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 组队翻牌结果
    /// </summary>
    /// <param name="hfh"></param>
    /// <returns></returns>
    public static OperationRequest CheckTeamFightResult(HumFightMonster hfh)
    {
        OperationRequest operation = new OperationRequest();
        // The parameter is named hfh, but its type is HumFightMonster, sent under code
        // CheckTeamFightResult.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CheckTeamFightResult);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumFightMonster>(hfh));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 得到服务器信息
    /// </summary>
    public static OperationRequest GetServerList()
    {
        OperationRequest operation = new OperationRequest();
        // The fixed string "." goes under code GetServerList. No caller data is taken.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetServerList);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>("."));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 删除角色
    /// </summary>
    /// <param name="humInfo"></param>
    /// <returns></returns>
    public static OperationRequest DeleteHumInfo(HumInfo humInfo)
    {
        OperationRequest operation = new OperationRequest();
        // The whole HumInfo object goes under code DeleteHumInfo.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.DeleteHumInfo);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumInfo>(humInfo));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 被动技能品阶提升
    /// </summary>
    /// <param name="humDataIndx"></param>
    /// <returns></returns>
    public static OperationRequest MakeSpecial(int humDataIndx)
    {
        OperationRequest operation = new OperationRequest();
        // humDataIndx is sent as an int under code MakeSpecial. MakeSpecialUp has the same shape
        // and summary but a different code.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.MakeSpecial);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(humDataIndx));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 分享增加经验
    /// </summary>
    /// <param name="humDataIndx"></param>
    /// <returns></returns>
    public static OperationRequest ShareGame(int humDataIndx)
    {
        OperationRequest operation = new OperationRequest();
        // humDataIndx is sent as an int under code ShareGame.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ShareGame);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(humDataIndx));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 行会闯塔战斗结果
    /// </summary>
    /// <param name="hfm"></param>
    /// <returns></returns>
    public static OperationRequest CheckGuildTowerFightResult(HumFightMonster hfm)
    {
        OperationRequest operation = new OperationRequest();
        // HumFightMonster under code CheckGuildTowerFightResult, the fourth result builder that
        // uses this type.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.CheckGuildTowerFightResult);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumFightMonster>(hfm));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 创建GM消息
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public static OperationRequest SendGMMessage(GMMessage message)
    {

        OperationRequest operation = new OperationRequest();
        // The GMMessage object is serialized whole under code SendGMMessage.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.SendGMMessage);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<GMMessage>(message));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 进阶
    /// </summary>
    public static OperationRequest ChangeJob(HumDataIndex humData)
    {

        OperationRequest operation = new OperationRequest();
        // A HumDataIndex goes under code ChangeJob.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ChangeJob);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(humData));
        operation.Parameters = parameter;
        return operation;

    }

    /// <summary>
    /// 制作勋章
    /// </summary>
    /// <param name="humDataIndx"></param>
    /// <returns></returns>
    public static OperationRequest MakeXunzhang(HumDataIndex humDataIndx)
    {
        OperationRequest operation = new OperationRequest();
        // A HumDataIndex is sent under code MakeXunzhang, even though the parameter name
        // humDataIndx matches the int parameters of MakeEquip and MakeSpecial.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.MakeXunzhang);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<HumDataIndex>(humDataIndx));
        operation.Parameters = parameter;
        return operation;
    }


    /// <summary>
    /// 被动技能品阶提升
    /// </summary>
    /// <param name="humDataIndx"></param>
    /// <returns></returns>
    public static OperationRequest MakeSpecialUp(int humDataIndx)
    {
        OperationRequest operation = new OperationRequest();
        // Same int shape as MakeSpecial, but sent under code MakeSpecialUp.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.MakeSpecialUp);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(humDataIndx));
        operation.Parameters = parameter;
        return operation;
    }


    /// <summary>
    /// 得到沙巴克城主
    /// </summary>
    public static OperationRequest GetShabakeSignList()
    {
        OperationRequest operation = new OperationRequest();
        // The fixed string "." goes under code GetShabakeSignList.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetShabakeSignList);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>("."));
        operation.Parameters = parameter;
        return operation;
    }
    /// <summary>
    /// 捐献沙巴克占领结果
    /// </summary>
    /// <param name="shaBakeSign"></param>
    /// <returns></returns>
    public static OperationRequest DotationShabakeSignRes(ShaBakeSign shaBakeSign)
    {

        OperationRequest operation = new OperationRequest();
        // The method is DotationShabakeSignRes, but the code sent is DonateShabakeSignRes, with a
        // ShaBakeSign payload.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.DonateShabakeSignRes);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<ShaBakeSign>(shaBakeSign));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 进入沙巴克城
    /// </summary>
    public static OperationRequest GetShabakeCity()
    {
        OperationRequest operation = new OperationRequest();
        // The fixed string "." goes under code GetShabakeCity. EnterShabakeCity, by contrast,
        // sends a ShaBakeCity object.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetShabakeCity);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>("."));
        operation.Parameters = parameter;
        return operation;
    }


    /// <summary>
    /// 得到行会信息
    /// </summary>
    /// <param name="guildName"></param>
    /// <returns></returns>
    public static OperationRequest GetOtherGuildPersones(string guildName)
    {
        OperationRequest operation = new OperationRequest();
        // guildName is sent as a string under code GetOtherGuildPersones.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetOtherGuildPersones);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>(guildName));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 进入沙巴克
    /// </summary>
    public static OperationRequest EnterShabakeCity(ShaBakeCity ShaBakeCity)
    {

        OperationRequest operation = new OperationRequest();
        // The parameter has the same name as its type, ShaBakeCity. Inside the method, that name
        // refers to the argument, which is serialized under EnterShabakeCity.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.EnterShabakeCity);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<ShaBakeCity>(ShaBakeCity));
        operation.Parameters = parameter;

        return operation;
    }

    /// <summary>
    /// 清理属性点数
    /// </summary>
    public static OperationRequest ClearHumPoint(int humIdx)
    {
        OperationRequest operation = new OperationRequest();
        // humIdx is sent as an int under code ClearHumPoint. AddHumPoint sends a NakeAbil object
        // instead.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.ClearHumPoint);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<int>(humIdx));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 增加属性点数
    /// </summary>
    public static OperationRequest AddHumPoint(NakeAbil addPoints)
    {
        OperationRequest operation = new OperationRequest();
        // The NakeAbil object is serialized whole under code AddHumPoint.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.AddHumPoint);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<NakeAbil>(addPoints));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 查看推荐人数
    /// </summary>
    /// <param name="schrName"></param>
    /// <returns></returns>
    public static OperationRequest GetTuijianNum(string schrName)
    {
        OperationRequest operation = new OperationRequest();
        // schrName is sent as a string under code GetTuijianNum.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetTuijianNum);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>(schrName));
        operation.Parameters = parameter;
        return operation;
    }

    /// <summary>
    /// 领取推荐奖励
    /// </summary>
    /// <param name="schrName"></param>
    /// <returns></returns>
    public static OperationRequest GetTuijianReward(string schrName)
    {
        OperationRequest operation = new OperationRequest();
        // Same string payload as GetTuijianNum, sent under code GetTuijianReward.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetTuijianReward);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>(schrName));
        operation.Parameters = parameter;
        return operation;
    }


    /// <summary>
    /// 获取充值返利信息
    /// </summary>
    /// <param name="schrName"></param>
    /// <returns></returns>
    public static OperationRequest GetMoneyRewardList(string schrName)
    {
        OperationRequest operation = new OperationRequest();
        // schrName is sent as a string under code GetMoneyRewardList.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetMoneyRewardList);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<string>(schrName));
        operation.Parameters = parameter;
        return operation;
    }


    /// <summary>
    /// 领取充值返利奖励
    /// </summary>
    /// <param name="reWardSign"></param>
    /// <returns></returns>
    public static OperationRequest GetMoneyReward(ReWardSign reWardSign)
    {
        OperationRequest operation = new OperationRequest();
        // A ReWardSign object is serialized under code GetMoneyReward, unlike GetMoneyRewardList,
        // which sends only a name.
        operation.OperationCode = Convert.ToByte(GameCmdEnums.GetMoneyReward);
        Dictionary<byte, object> parameter = new Dictionary<byte, object>();
        parameter.Add(operation.OperationCode, Operations.Serialize<ReWardSign>(reWardSign));
        operation.Parameters = parameter;
        return operation;
    }
}
