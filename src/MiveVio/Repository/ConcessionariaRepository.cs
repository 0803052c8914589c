/*
 * Fetches the dealership list from /concessionaria as ConcessionariaDTO objects rather than the
 * repository's Concessionaria type.
 */
using MiveVio.Core.DTOs;
using MiveVio.Shared.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiveVio.Repository
{
    public class ConcessionariaRepository :  BaseRepository<Concessionaria>
    {
        public async Task<List<ConcessionariaDTO>> List()
        {
            return await GetListAsync<ConcessionariaDTO>($"/concessionaria");
        }
    }
}
