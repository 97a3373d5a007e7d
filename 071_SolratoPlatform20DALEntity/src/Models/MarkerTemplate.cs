/*
 * A named template that groups markers; its marker list is created empty and can be added to, but
 * not replaced, from outside.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
	public class MarkerTemplate
	{
		public MarkerTemplate()
		{
			Markers = new List<Marker>();
		}


        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<Marker> Markers { get; private set; }
		
	}
}
