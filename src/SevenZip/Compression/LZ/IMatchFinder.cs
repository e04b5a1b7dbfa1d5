// IMatchFinder.cs

namespace SevenZip.Compression.LZ
{
	using System;

	/// <summary>
	/// Internal, so only this assembly can implement or call these interfaces.
	/// </summary>
	internal interface IInWindowStream
	{
		void SetStream(System.IO.Stream inStream);
		void Init();
		void ReleaseStream();
		Byte GetIndexByte(Int32 index);
		UInt32 GetMatchLen(Int32 index, UInt32 distance, UInt32 limit);
		UInt32 GetNumAvailableBytes();
	}

	/// <summary>
	/// Implementers must supply Create, GetMatches and Skip as well as every IInWindowStream
	/// member.
	/// </summary>
	internal interface IMatchFinder: IInWindowStream
	{
		void Create(UInt32 historySize, UInt32 keepAddBufferBefore,UInt32 matchMaxLen, uint keepAddBufferAfter);
		UInt32 GetMatches(UInt32[] distances);
		void Skip(UInt32 num);
	}
}
