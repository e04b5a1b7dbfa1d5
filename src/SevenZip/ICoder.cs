// ICoder.cs

namespace SevenZip
{
	using System;
	using System.IO;

	/// <summary>
	/// Receives progress reports while a coder runs.
	/// </summary>
	public interface ICodeProgress
	{
		/// <summary>
		/// Callback progress.
		/// </summary>
		/// <param name="inSize">
		/// input size. -1 if unknown.
		/// </param>
		/// <param name="outSize">
		/// output size. -1 if unknown.
		/// </param>
		void SetProgress(Int64 inSize, Int64 outSize);
	};

	/// <summary>
	/// Common contract for encoders and decoders that read one stream and write another.
	/// </summary>
	public interface ICoder
	{
		/// <summary>
		/// Codes streams.
		/// </summary>
		/// <param name="inStream">
		/// input Stream.
		/// </param>
		/// <param name="outStream">
		/// output Stream.
		/// </param>
		/// <param name="inSize">
		/// input Size. -1 if unknown.
		/// </param>
		/// <param name="outSize">
		/// output Size. -1 if unknown.
		/// </param>
		/// <param name="progress">
		/// callback progress reference.
		/// </param>
		void Code(Stream inStream, Stream outStream,
			Int64 inSize, Int64 outSize, ICodeProgress progress);
	};

	/// <summary>
	/// Provides the fields that represent properties idenitifiers for compressing.
	/// </summary>
	public enum CoderPropID
	{
		/// <summary>
		/// Specifies default property.
		/// </summary>
		DefaultProp = 0,
		/// <summary>
		/// Specifies size of dictionary.
		/// </summary>
		DictionarySize,
		/// <summary>
		/// Specifies size of memory for PPM*.
		/// </summary>
		UsedMemorySize,
		/// <summary>
		/// Specifies order for PPM methods.
		/// </summary>
		Order,
		/// <summary>
		/// The members below carry no summary; their meaning is set by the coder that reads them.
		/// </summary>
		BlockSize,
		PosStateBits,
		LitContextBits,
		LitPosBits,
		NumFastBytes,
		MatchFinder,
		MatchFinderCycles,
		NumPasses,
		Algorithm,
		NumThreads,
		EndMarker
	}

	/// <summary>
	/// Provides methods to set encoder properties.
	/// </summary>
	/// <remarks>
	/// Encoders can implement this interface.
	/// </remarks>
	public interface ISetCoderProperties
	{
		/// <summary>
		/// The two arrays are read in parallel, so each ID pairs with the value at the same index.
		/// </summary>
		void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
	};

	/// <summary>
	/// Provides methods to write coder properties to the specified stream.
	/// </summary>
	/// <remarks>
	/// Encoders can implement this interface.
	/// </remarks>
	public interface IWriteCoderProperties
	{
		/// <summary>
		/// Writes the encoder settings so a matching decoder can be configured from them.
		/// </summary>
		void WriteCoderProperties(Stream outStream);
	}

	/// <summary>
	/// Provides methods to set decoder properties.
	/// </summary>
	public interface ISetDecoderProperties
	{
		/// <summary>
		/// Takes the bytes written by a matching encoder's WriteCoderProperties.
		/// </summary>
		void SetDecoderProperties(byte[] properties);
	}
}
