/*
 * Saves and loads the level, field and header records as NBT files whose root compound is named
 * level. Short block arrays are flattened to bytes by short_to_byte_array and compressed with
 * CLZF2 before saving, and loading reverses those steps through byte_to_short_array. Each loader
 * reads tags by path, builds the record, and on the caught errors logs and returns null, and a
 * NullReferenceException also deletes the file. load_map2 can fall back to the version 1 layout,
 * which stored blocks uncompressed.
 */
using LibNbt;
using LibNbt.Exceptions;
using LibNbt.Tags;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class FlexiNbt : MonoBehaviour {

	/// <summary>
	/// Version written into every saved level; 1 marks the older layout with an uncompressed short
	/// array, which load_map2 still reads.
	/// </summary>
	public const int fm_ver = 2;

	public static void save_map2(string file_name, FlexiMineLevel level_data){

		Debug.Log (level_data.blocks.Length);

		NbtFile new_file = new NbtFile() {
			RootTag = new NbtCompound("level") {
				new NbtShort("hsize",level_data.hsize),
				new NbtShort("vsize",level_data.vsize),
				new NbtFloat("p_spawn_x",level_data.p_spawn_x),
				new NbtFloat("p_spawn_y",level_data.p_spawn_y),
				new NbtFloat("p_spawn_z",level_data.p_spawn_z),
				new NbtByteArray("blocks",CLZF2.Compress(short_to_byte_array(level_data.blocks))),
				new NbtInt("ver",fm_ver)
			}
		};

		// Uses the same second argument, false, that the loaders pass to LoadFile, so files are
		// written and read the same way.
		new_file.SaveFile (file_name, false);

	}

	public static FlexiMineLevel load_map2(string file_name){
		return load_map2 (file_name,fm_ver);
	}

	/// <summary>
	/// A p_ver of 1 skips the ver tag and treats the file as version 1; any other value reads the
	/// version from the file itself.
	/// </summary>
	public static FlexiMineLevel load_map2(string file_name, int p_ver){

		string file_path = file_name;
		
		NbtFile nbtFile = new NbtFile();
		try {
			
			nbtFile.LoadFile(file_path, false);
			
			NbtCompound rootTagWritten = nbtFile.RootTag;
			NbtTag tag;

			int f_ver = 0;

			if(p_ver == 1){
				f_ver = p_ver;
			}else{
				tag = nbtFile.Query("/level/ver");
				f_ver = ((NbtInt)tag).Value;
			}
			
			tag = nbtFile.Query("/level/blocks");
			short[] block_data;
			// Version 1 kept blocks as a plain NbtShortArray; later versions hold CLZF2-compressed
			// bytes.
			if(f_ver == 1){
				block_data = ((NbtShortArray) tag).Value;
			}else{
				block_data = byte_to_short_array(CLZF2.Decompress(((NbtByteArray) tag).Value));
			}

			tag = nbtFile.Query("/level/hsize");
			short hsize = ((NbtShort) tag).Value;
			
			tag = nbtFile.Query("/level/vsize");
			short vsize = ((NbtShort) tag).Value;

			FlexiMineLevel level_data = new FlexiMineLevel(hsize, vsize, block_data);
			
			tag = nbtFile.Query("/level/p_spawn_x");
			level_data.p_spawn_x = ((NbtFloat) tag).Value;
			
			tag = nbtFile.Query("/level/p_spawn_y");
			level_data.p_spawn_y = ((NbtFloat) tag).Value;

			tag = nbtFile.Query("/level/p_spawn_z");
			level_data.p_spawn_z = ((NbtFloat) tag).Value;
			
			return level_data;

		} catch(KeyNotFoundException){
			Debug.Log("fm file ver key not found ");
			if(p_ver != 1){
				return load_map2(file_name,1);
			}
			return null;
		}catch(FileNotFoundException){
			Debug.Log("file error");
			return null;
		}catch(NullReferenceException){
			Debug.Log("file error null reference");
			File.Delete(file_path);
			return null;
		}

	}

	public static void save_field(string file_name, FlexiMapField level_data){

		NbtFile new_file = new NbtFile() {
			RootTag = new NbtCompound("level") {
				new NbtShort("hsize",level_data.hsize),
				new NbtShort("vsize",level_data.vsize),
				new NbtInt("field_x",level_data.field_x),
				new NbtInt("field_z",level_data.field_z),
				new NbtByteArray("blocks",CLZF2.Compress(short_to_byte_array(level_data.blocks)))
			}
		};
		
		new_file.SaveFile (file_name, false);
		
	}

	/// <summary>
	/// Same pattern as load_map2 without version handling: blocks are always read as compressed
	/// bytes, and field_x and field_z come back as ints.
	/// </summary>
	public static FlexiMapField load_field(string file_name){
		
		string file_path = file_name;
		
		NbtFile nbtFile = new NbtFile();
		try {
			
			nbtFile.LoadFile(file_path, false);
			
			NbtCompound rootTagWritten = nbtFile.RootTag;
			NbtTag tag;
			
			tag = nbtFile.Query("/level/blocks");
			short[] block_data = byte_to_short_array(CLZF2.Decompress(((NbtByteArray) tag).Value));
			
			tag = nbtFile.Query("/level/hsize");
			short hsize = ((NbtShort) tag).Value;
			
			tag = nbtFile.Query("/level/vsize");
			short vsize = ((NbtShort) tag).Value;
			
			tag = nbtFile.Query("/level/field_x");
			int field_x = ((NbtInt) tag).Value;
			
			tag = nbtFile.Query("/level/field_z");
			int field_z = ((NbtInt) tag).Value;
			
			FlexiMapField level_data = new FlexiMapField(hsize, vsize, block_data, field_x, field_z);
			
			return level_data;
			
		} catch(FileNotFoundException){
			Debug.Log("file error");
			return null;
		}catch(NullReferenceException){
			Debug.Log("file error null reference");
			File.Delete(file_path);
			return null;
		}
		
	}

	public static void save_map_header(string file_name, FlexiMapHeader level_data){
		
		NbtFile new_file = new NbtFile() {
			RootTag = new NbtCompound("level") {
				new NbtString("folder_name",level_data.folder_name),
				new NbtInt("fld_max",level_data.fld_max),
				new NbtInt("chunk_size",level_data.chunk_size),
				new NbtInt("chunk_h_max",level_data.chunk_h_max),
				new NbtInt("chunk_v_max",level_data.chunk_v_max)
			}
		};
		
		new_file.SaveFile (file_name, false);
		
	}
	
	public static FlexiMapHeader load_map_header(string file_name){
		
		string file_path = file_name;
		
		NbtFile nbtFile = new NbtFile();
		try {
			
			nbtFile.LoadFile(file_path, false);
			
			NbtCompound rootTagWritten = nbtFile.RootTag;
			
			NbtTag tag;
			
			tag = nbtFile.Query("/level/folder_name");
			string folder_name = ((NbtString) tag).Value;
			
			tag = nbtFile.Query("/level/fld_max");
			int fld_max = ((NbtInt) tag).Value;
			
			tag = nbtFile.Query("/level/chunk_size");
			int chunk_size = ((NbtInt) tag).Value;
			
			tag = nbtFile.Query("/level/chunk_h_max");
			int chunk_h_max = ((NbtInt) tag).Value;

			tag = nbtFile.Query("/level/chunk_v_max");
			int chunk_v_max = ((NbtInt) tag).Value;
			
			FlexiMapHeader level_data = new FlexiMapHeader(folder_name, fld_max, chunk_size, chunk_h_max, chunk_v_max);
			
			return level_data;
			
		} catch(FileNotFoundException){
			Debug.Log("file error");
			return null;
		}catch(NullReferenceException){
			Debug.Log("file error null reference");
			File.Delete(file_path);
			return null;
		}
		
	}



	/// <summary>
	/// Writes each short as two bytes in BitConverter's machine byte order; on a little-endian
	/// machine {258, -1} becomes {2, 1, 255, 255}.
	/// </summary>
	public static byte[] short_to_byte_array(short[] short_array) {
		byte[] bytes;
		byte[] result = new byte[short_array.Length*2];
		for (int i = 0; i < short_array.Length; i++) {
			bytes = System.BitConverter.GetBytes(short_array[i]);
			result[i*2] = bytes[0];
			result[i*2+1] = bytes[1];
		}
		return result;
	}

	/// <summary>
	/// Inverse of short_to_byte_array in the same byte order, reading pairs at even offsets; {2, 1,
	/// 255, 255} gives back {258, -1} on a little-endian machine.
	/// </summary>
	public static short[] byte_to_short_array(byte[] byte_array) {
		short[] result = new short[byte_array.Length/2];
		for (int i = 0; i < byte_array.Length; i+=2) {
			result[i/2] = System.BitConverter.ToInt16 (byte_array, i);
		}
		return result;
	}
}
