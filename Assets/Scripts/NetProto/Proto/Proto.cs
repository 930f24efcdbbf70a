/*
 * Defines message payloads. Each one writes its public fields into a ByteArray with Pack and
 * builds a fresh instance from one with the static UnPack. UnPack reads fields in exactly the
 * order Pack writes them, and nothing marks where one field ends, so any field added, removed or
 * reordered must change in both methods together. gift_list_info nests gift_item_info records by
 * handing each element to that type's own Pack and UnPack.
 */
using System;
using UnityEngine;

namespace NetProto.Proto  {
	public class gift_list_info : NetBase {

		public uint tid; 

		public gift_item_info[] data;
		public gift_list_info() {
		}
		override public void Pack(ByteArray w) {
			w.WriteUnsignedInt(tid);
			// A 16-bit count goes out ahead of the elements, so data must not be null. For
			// example, a list of three writes tid, then 3, then three gift_item_info records.
			w.WriteUnsignedInt16((UInt16)data.Length);
			for(int j = 0; j < data.Length; j++) {
				data[j].Pack(w);
			}
		}
		static public gift_list_info UnPack(ByteArray reader){
			gift_list_info p = new gift_list_info();

			p.tid = reader.ReadUnsignedInt32();

			UInt16 cnt_data = reader.ReadUnsignedInt16();
			// The array is sized from the count before any element is read; a count of zero gives
			// an empty array rather than null.
			p.data = new gift_item_info[cnt_data];
			for(int j = 0; j < cnt_data; j++) {
				p.data[j] = gift_item_info.UnPack(reader);
			}


			return p;
		}
	}

	public class table_profile_info : NetBase {

		public uint tid; 

		public uint uid; 

		public string name; 

		public uint like; 

		public uint dislike; 

		public table_profile_info() {
		}
		override public void Pack(ByteArray w) {
			w.WriteUnsignedInt(tid);
			w.WriteUnsignedInt(uid);
			// Strings are written with WriteUTF and read back with ReadUTFBytes; every string
			// field in these messages uses that same pair.
			w.WriteUTF(name);
			w.WriteUnsignedInt(like);
			w.WriteUnsignedInt(dislike);
		}
		static public table_profile_info UnPack(ByteArray reader){
			table_profile_info p = new table_profile_info();

			p.tid = reader.ReadUnsignedInt32();

			p.uid = reader.ReadUnsignedInt32();

			p.name = reader.ReadUTFBytes();

			p.like = reader.ReadUnsignedInt32();

			p.dislike = reader.ReadUnsignedInt32();


			return p;
		}
	}

	public class replace_profile_info : NetBase {

		public string uuid; 

		public replace_profile_info() {
		}
		override public void Pack(ByteArray w) {
			w.WriteUTF(uuid);
		}
		static public replace_profile_info UnPack(ByteArray reader){
			replace_profile_info p = new replace_profile_info();

			p.uuid = reader.ReadUTFBytes();


			return p;
		}
	}

	public class daily_lottery_info : NetBase {

		public uint chips; 

		public byte next_hours; 

		public daily_lottery_info() {
		}
		override public void Pack(ByteArray w) {
			w.WriteUnsignedInt(chips);
			// next_hours is a byte, so it goes through the 8-bit writer and ReadUnsignedInt8;
			// changing its type would change the layout for both sides.
			w.WriteUnsignedInt8(next_hours);
		}
		static public daily_lottery_info UnPack(ByteArray reader){
			daily_lottery_info p = new daily_lottery_info();

			p.chips = reader.ReadUnsignedInt32();

			p.next_hours = reader.ReadUnsignedInt8();


			return p;
		}
	}

	public class holdem_signup_with_email_info : NetBase {

		public string email; 

		public string password; 

		public string uuid; 

		public holdem_signup_with_email_info() {
		}
		override public void Pack(ByteArray w) {
			w.WriteUTF(email);
			w.WriteUTF(password);
			w.WriteUTF(uuid);
		}
		static public holdem_signup_with_email_info UnPack(ByteArray reader){
			holdem_signup_with_email_info p = new holdem_signup_with_email_info();

			p.email = reader.ReadUTFBytes();

			p.password = reader.ReadUTFBytes();

			p.uuid = reader.ReadUTFBytes();


			return p;
		}
	}

	public class holdem_signup_with_email_succeed_info : NetBase {

		public uint uid; 

		public string uuid; 

		public holdem_signup_with_email_succeed_info() {
		}
		override public void Pack(ByteArray w) {
			w.WriteUnsignedInt(uid);
			w.WriteUTF(uuid);
		}
		static public holdem_signup_with_email_succeed_info UnPack(ByteArray reader){
			holdem_signup_with_email_succeed_info p = new holdem_signup_with_email_succeed_info();

			p.uid = reader.ReadUnsignedInt32();

			p.uuid = reader.ReadUTFBytes();


			return p;
		}
	}
}
