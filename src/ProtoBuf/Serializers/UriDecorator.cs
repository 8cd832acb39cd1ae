/*
 * Stores a Uri as its AbsoluteUri string through the wrapped serializer; on read, empty text gives
 * null and any other text a new Uri.
 */
using ProtoBuf.Meta;
using System;

namespace ProtoBuf.Serializers
{
	internal sealed class UriDecorator : ProtoDecoratorBase
	{
		public override Type ExpectedType
		{
			get
			{
				return expectedType;
			}
		}
		public override bool RequiresOldValue
		{
			get
			{
				return false;
			}
		}
		public override bool ReturnsValue
		{
			get
			{
				return true;
			}
		}
		public UriDecorator(TypeModel model, IProtoSerializer tail) : base(tail)
		{
		}
		public override void Write(object value, ProtoWriter dest)
		{
			Tail.Write(((Uri)value).AbsoluteUri, dest);
		}
		public override object Read(object value, ProtoReader source)
		{
			// With RequiresOldValue false, any existing value is ignored and null goes to the
			// tail.
			string text = (string)Tail.Read(null, source);
			if (text.Length != 0)
			{
				return new Uri(text);
			}
			return null;
		}
		private static readonly Type expectedType = typeof(Uri);
	}
}
