/*
 * A serializable pair of an index and a wrapped Command. RedirectCommand.OutputRedirectCommand
 * writes it into a command, and RedirectCommand.InputRedirectCommand reads it back from bytes.
 */
using System;
using Bralefen.Common;
using Bralefen.Serialization;

namespace Bralefen.User.Transceiver
{
	sealed class RedirectContent : Serializable
	{
		//================================================================================
		//====================================================================		非公開変数
		//================================================================================
		uint m_someIndex;
		Command m_packageCommand;

		//================================================================================
		//====================================================================		コンストラクタ
		//================================================================================
		public RedirectContent()
		{
			// These defaults apply when the instance is made as a deserialization target. The
			// Command is created here so the target is non-null and can be filled.
			m_someIndex = 0;
			m_packageCommand = new Command();
		}

		public RedirectContent(uint index, Command command)
		{
			m_someIndex = index;
			m_packageCommand = command;
		}

		//================================================================================
		//====================================================================		シリアライズ関数
		//================================================================================
		public void GetObjectData(SerializationInfo info)
		{
			// Registers both fields with the serializer through lambdas naming them, the index
			// first and then the wrapped command.
			info.AddValue( ()=>m_someIndex);
			info.AddValue( ()=>m_packageCommand);
		}
		//================================================================================
		//====================================================================		公開プロパティ
		//================================================================================
		public uint someIndex { get { return m_someIndex; } }
		public Command packageCommand { get { return m_packageCommand; } }
	}
}
