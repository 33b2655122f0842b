using UnityEngine;
using System;
using System.IO;

/*!
 @ingroup Logging
 @brief This file writer is for creating or appending to .csv files
 
 The CsvWriter class is the file handler class that's used internally by the
 @ref Logger to write to Csv formatted files.  This is what comes default with
 the library and is recommended for use with the Logger.

 This class can be used on its own if the Logger isn't desired.  Simply create
 a CsvWriter with a filename of your choice (default CsvFile.csv), and your delimiter
 of choice, then use the outlined utility functions to write to your file.

 @version 1.0
 @date 12/12/2013
  
 */
public class CsvWriter : IDisposable
{
	// Constants
	private const string DEFAULT_DELIMITER = ",";
	private const string DEFAULT_FILENAME = "CsvFile.csv";

	// Private variables
	private bool			m_is_current_row_empty		= true;
	private bool			m_is_disposed				= false;
	private string			m_delimiter					= DEFAULT_DELIMITER;
	private string			m_filename					= DEFAULT_FILENAME;
	private StreamWriter	m_streamwriter				= null;

	/// <summary>
	/// Both arguments must be non-null. The file lives under persistentDataPath and is overwritten
	/// unless append is true.
	/// </summary>
	public CsvWriter( string csv_filename = DEFAULT_FILENAME, string delimiter = DEFAULT_DELIMITER, bool append = false )
	{
		if( csv_filename == null )
		{
			throw new ArgumentNullException( "csv_filename" );
		}
		if( delimiter == null )
		{
			throw new ArgumentNullException( "delimiter" );
		}

		m_filename = csv_filename;
		m_streamwriter = new StreamWriter( OutputFilepath, append );
		m_delimiter = delimiter;
	}

	private void check_if_disposed()
	{
		if( m_is_disposed )
		{
			throw new System.ObjectDisposedException( GetType().FullName );
		}
	}

	public void create_new_row()
	{
		check_if_disposed();
		// The new line is written before the row is marked empty, so the next field has no leading
		// delimiter.
		m_streamwriter.Write( System.Environment.NewLine );
		m_is_current_row_empty = true;
	}

	public void Dispose()
	{
		if( !m_is_disposed )
		{
			// Ends a partly written row with a newline so the file closes on a complete line.
			if( !m_is_current_row_empty )
			{
				create_new_row();
			}
			m_streamwriter.Dispose();
			m_is_disposed = true;
		}
	}

	public void flush()
	{
		check_if_disposed();
		m_streamwriter.Flush();
	}

	public void write_field( object field_value )
	{
		check_if_disposed();

		// Delimiters go only between fields, never before the first field of a row.
		if( !m_is_current_row_empty )
		{
			m_streamwriter.Write( m_delimiter );
		}

		// Values are written as is, with no quoting, so a value containing the delimiter or a
		// newline splits the row.
		m_streamwriter.Write( field_value );
		m_is_current_row_empty = false;
	}

	public string OutputFilepath { get { return Application.persistentDataPath + "/" + m_filename; } }
}
