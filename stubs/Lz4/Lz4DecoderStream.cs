// Stand-in for Lz4.Lz4DecoderStream: reads one raw LZ4 block from the input and decodes it with K4os.Compression.LZ4.
using System;
using System.IO;
using K4os.Compression.LZ4;

namespace Lz4
{
	public class Lz4DecoderStream : Stream
	{
		Stream input;
		long inputLength;
		byte[] decoded;
		int position;

		public Lz4DecoderStream(Stream input, long inputLength)
		{
			this.input = input;
			this.inputLength = inputLength;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if(decoded == null)
			{
				Decode();
			}

			int n = Math.Min(count, decoded.Length - position);
			Buffer.BlockCopy(decoded, position, buffer, offset, n);
			position += n;
			return n;
		}

		void Decode()
		{
			MemoryStream block = new MemoryStream();
			byte[] chunk = new byte[81920];
			long left = inputLength;
			while(left > 0)
			{
				int read = input.Read(chunk, 0, (int)Math.Min(chunk.Length, left));
				if(read == 0)
				{
					break;
				}
				block.Write(chunk, 0, read);
				left -= read;
			}

			byte[] source = block.ToArray();
			decoded = new byte[DecodedLength(source)];
			if(LZ4Codec.Decode(source, 0, source.Length, decoded, 0, decoded.Length) != decoded.Length)
			{
				throw new InvalidDataException("Corrupt LZ4 block");
			}
		}

		// Walks the block's sequences: each is a token, literals, then (except the last) an offset and a match.
		static int DecodedLength(byte[] source)
		{
			long length = 0;
			int i = 0;
			while(i < source.Length)
			{
				int token = source[i++];
				long literals = token >> 4;
				if(literals == 15)
				{
					int more;
					do
					{
						more = ReadByte(source, i++);
						literals += more;
					}
					while(more == 255);
				}
				length += literals;
				i += (int)literals;
				if(i >= source.Length)
				{
					break;
				}

				i += 2;
				long match = (token & 15) + 4;
				if((token & 15) == 15)
				{
					int more;
					do
					{
						more = ReadByte(source, i++);
						match += more;
					}
					while(more == 255);
				}
				length += match;
			}

			if(i != source.Length || length > int.MaxValue)
			{
				throw new InvalidDataException("Corrupt LZ4 block");
			}
			return (int)length;
		}

		static int ReadByte(byte[] source, int i)
		{
			if(i >= source.Length)
			{
				throw new InvalidDataException("Corrupt LZ4 block");
			}
			return source[i];
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override long Length
		{
			get { throw new NotSupportedException(); }
		}

		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}
	}
}
